using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// The bucket for a single bin in a histogram.
    /// </summary>
    public class HistogramBin
    {
        /// <summary>
        /// Gets or Sets LowerBound
        /// </summary>
        public double LowerBound { get; set; }

        /// <summary>
        /// Gets or Sets UpperBound
        /// </summary>
        public double UpperBound { get; set; }
    }

}
