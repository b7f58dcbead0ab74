using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Contains all parameters required to split measurements into buckets.  Must contain at least one split parameter.  Split parameters are in the order of the splits to take place and will result in groupings corresponding to the cross products of each individual split.
    /// </summary>
    public class SplitRequest 
    {
        /// <summary>
        /// Gets or Sets IncludeHidden
        /// </summary>
        public bool IncludeHidden { get; set; } = true;
        /// <summary>
        /// Gets or Sets MeasurementDefinitionId
        /// </summary>
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public int MeasurementDefinitionId { get; set; }
        /// <summary>
        /// Contains buckets to split measurements with their respective properties.
        /// </summary>
        public List<SplitSpecification> PropertySplits { get; set; } = new List<SplitSpecification>();
        /// <summary>
        /// Measurements that match all criteria of filters will be included in the results.
        /// </summary>
        public List<FilterItem> Filters { get; set; } = new List<FilterItem>();
    }
}
