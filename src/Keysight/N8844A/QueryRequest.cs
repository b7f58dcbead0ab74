using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// A split request plus paging. Attachment info is left out unless IncludeAttachmentInfo is
    /// set.
    /// </summary>
    public class QueryRequest : SplitRequest
    {
        /// <summary>
        /// Gets or Sets Pagination
        /// </summary>
        [JsonProperty("pagination")]
        public Pagination Pagination { get; set; }
        /// <summary>
        /// Gets or Sets IncludeAttachmentInfo
        /// </summary>
        [JsonProperty("includeAttachmentInfo")]
        public bool IncludeAttachmentInfo { get; set; } = false;
    }
}
