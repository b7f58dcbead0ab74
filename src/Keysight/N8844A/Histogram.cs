using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// The count in each bin of the histogram.  Must be same cardinality as \"bins\" list from the metadata.
    /// </summary>
    public class Histogram
    {
        /// <summary>
        /// Gets or Sets Counts
        /// </summary>
        public List<double> Counts { get; set; }
    }
}
