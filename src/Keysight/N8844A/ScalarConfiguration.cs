using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// The configuration of a scalar measurement.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ScalarConfiguration : BaseMeasurementConfiguration<ScalarConfiguration>
    {
        /// <summary>
        /// Optional.
        /// </summary>
        [JsonProperty("lowerLimit", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? LowerLimit = null;

        /// <summary>
        /// Optional.
        /// </summary>
        [JsonProperty("upperLimit", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? UpperLimit = null;

        /// <summary>
        /// The units of the scalar measurement.
        /// </summary>
        [JsonProperty("units", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Units = null;
    }
}
