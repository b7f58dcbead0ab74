using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Represents a measurement in the measurement repository.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MeasurementDefinition
    {
        /// <summary>
        /// The name of the measurement.
        /// </summary>
        [JsonProperty("name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// A group for the measurement, corresponding to a subsystem like data, address, etc.
        /// </summary>
        [JsonProperty("group", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Group { get; set; }

        /// <summary>
        /// The measurement configuration.
        /// </summary>
        [JsonProperty("configuration", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public JObject Configuration { get; set; }

        /// <summary>
        /// One of \&quot;scalar\&quot;, \&quot;waveform\&quot;, \&quot;eye\&quot;, \&quot;constellation\&quot;.  The type of the measurement.
        /// </summary>
        [JsonProperty("measurementType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MeasurementType { get; set; } = "scalar";

        /// <summary>
        /// Gets a typed configuration from JSON.  Note that the typed configuration will be of the form `{Measurement}Configuration` such as ScalarConfiguration
        /// </summary>
        public T GetConfiguration<T>() where T: IMeasurementConfiguration
        {
            // Throws if Configuration is null. Nothing checks that T matches MeasurementType; a
            // mismatched type yields defaults or a conversion error.
            return Configuration.ToObject<T>();
        }

        /// <summary>
        /// Sets a definition's configuration.
        /// </summary>
        public void SetConfiguration<T>(T configuration) where T: IMeasurementConfiguration
        {
            // Replaces any earlier configuration wholesale, and MeasurementType is not changed to
            // match. Configuration and type must be set to agree.
            Configuration = configuration.ToJObject();
        }
    }

}
