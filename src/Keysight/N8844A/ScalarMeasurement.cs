using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Holds the measurement result of a scalar measurement
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ScalarMeasurement : BaseMeasurementValue<ScalarMeasurement>
    {
        /// <summary>
        /// The value of the scalar measurement, Will be null if the measurement produced an infinite value.
        /// </summary>
        [JsonProperty("value", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? Value { get; set; }
    }
}
