using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Contains buckets to split measurements with their respective properties.
    /// </summary>
    public class SplitSpecification 
    {
        /// <summary>
        /// Gets or Sets PropertyDefinitionId
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int PropertyDefinitionId { get; set; }
        /// <summary>
        /// Contains buckets to split measurements with their respective properties.
        /// </summary>
        public List<SplitSpecificationBucket> Buckets { get; set; } = new List<SplitSpecificationBucket>();
    }

}
