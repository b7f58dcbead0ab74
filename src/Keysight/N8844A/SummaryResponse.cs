using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// GlobalSummary covers all measurements; each item in Summaries covers one bucket combination.
    /// </summary>
    public class SummaryResponse
    {
        /// <summary>
        /// The summary of all measurements in the dataset.
        /// </summary>
        public JObject GlobalSummary;
        /// <summary>
        /// Gets or Sets Summaries
        /// </summary>
        public List<SummaryResponseItem> Summaries;
    }
}
