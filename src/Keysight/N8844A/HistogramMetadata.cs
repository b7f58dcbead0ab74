using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Bin edges shared by every histogram in an analysis response.
    /// </summary>
    public class HistogramMetadata
    {
        /// <summary>
        /// Gets or Sets Bins
        /// </summary>
        public List<HistogramBin> Bins { get; set; }
    }
}
