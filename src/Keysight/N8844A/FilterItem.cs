using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// A named filter. Both members are required, so serialization fails when either is null.
    /// </summary>
    public class FilterItem 
    {
        /// <summary>
        /// Name of the filter.
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public string Name { get; set; }
        /// <summary>
        /// A filter criteria is a single property with an operator.  See filtering documentation for details.
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public JObject Criteria { get; set; }
    }

}
