using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Request for a summary of one split. Options is free-form JSON whose form depends on
    /// SummaryType.
    /// </summary>
    public class SummaryRequest
    {
        /// <summary>
        /// Gets or Sets SummaryType
        /// </summary>
        public string SummaryType { get; set; }

        /// <summary>
        /// Gets or Sets Options
        /// </summary>
        public JObject Options { get; set; }

        /// <summary>
        /// Gets or Sets SplitRequest
        /// </summary>
        public SplitRequest SplitRequest { get; set; }
    }

}
