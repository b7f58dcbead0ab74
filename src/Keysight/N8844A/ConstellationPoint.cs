using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// One point of a constellation result; CenterIndex refers to the Index of a center in the
    /// definition's configuration.
    /// </summary>
    public class ConstellationPoint
    {
        /// <summary>
        /// Gets or Sets X
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or Sets Y
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// The index of nearest center to this point
        /// </summary>
        public int CenterIndex { get; set; }
    }
}
