using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Represents a measurement in the measurement repository.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MeasurementDefinitionWithId : MeasurementDefinition
    {
        /// <summary>
        /// The ID of the measurement definition.
        /// </summary>
        [JsonProperty("id", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
    }
}
