using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Measurement with ID from mapping table.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MeasurementWithId 
    {
        /// <summary>
        /// The measurement ID in the measurement repository.<br />
        /// </summary>
        [JsonProperty("id", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        /// <summary>
        /// The name of the measurement definition.
        /// </summary>
        [JsonProperty("measurementDefinitionName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MeasurementDefinitionName { get; set; }

        /// <summary>
        /// The name of the measurement definition group.
        /// </summary>
        [JsonProperty("measurementDefinitionGroup", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MeasurementDefinitionGroup { get; set; }

        /// <summary>
        /// The value of the measurement.  The structure is defined by the measurement type of the measurement definition.
        /// </summary>
        [JsonProperty("value", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public JObject Value { get; set; }

        /// <summary>
        /// Indicates whether the measurement appears in the query results
        /// </summary>
        [JsonProperty("hidden", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool Hidden { get; set; }

        /// <summary>
        /// Gets or Sets Properties
        /// </summary>
        [JsonProperty("properties", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public List<Property> Properties { get; set; }

        /// <summary>
        /// Gets or Sets AttachmentInfo
        /// </summary>
        [JsonProperty("attachmentInfo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public AttachmentInfo AttachmentInfo { get; set; }

        /// <summary>
        /// Gets the result as a particular type, based on measurementDefinition.getMeasurementType()
        /// </summary>
        public T GetValue<T>() where T : IMeasurementValue
        {
            // Throws if Value is null, which happens whenever the response omitted "value". T must
            // match the definition's measurement type, or properties come back at defaults or
            // conversion fails.
            return Value.ToObject<T>();
        }
    }
}
