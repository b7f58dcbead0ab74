using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Sort key for paged queries. Both members are always written, so Ascending false is sent
    /// explicitly.
    /// </summary>
    public class Order 
    {
        /// <summary>
        /// Gets or Sets PropertyDefinitionId
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int PropertyDefinitionId { get; set; }
        /// <summary>
        /// Gets or Sets Ascending
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public bool Ascending { get; set; }
    }
}
