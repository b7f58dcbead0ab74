using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Each item will correspond to a bucket in summary.  The 0th item of the investigations is a leave one out analysis.
    /// </summary>
    public class AnalysisResponseItem
    {
        /// <summary>
        /// Gets or Sets Histogram
        /// </summary>
        public Histogram Histogram { get; set; }

        /// <summary>
        /// Explains how this histogram was derived.
        /// </summary>
        public Explanation Explanation { get; set; }
    }
}
