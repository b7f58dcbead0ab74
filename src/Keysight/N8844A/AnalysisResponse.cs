using System.Collections.Generic;

namespace Keysight.N8844A
{
    /// <summary>
    /// Histogram of values requested in analysis
    /// </summary>
    public class AnalysisResponse
    {
        /// <summary>
        /// Gets or Sets HistogramMetadata
        /// </summary>
        public HistogramMetadata HistogramMetadata { get; set; }

        /// <summary>
        /// Gets or Sets GlobalHistogram
        /// </summary>
        public Histogram GlobalHistogram { get; set; }

        /// <summary>
        /// Gets or Sets Explanations
        /// </summary>
        public List<AnalysisResponseItem> Explanations { get; set; }
    }
}
