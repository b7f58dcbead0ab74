using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// The configuration for a waveform measurement.
    /// </summary>
    public class WaveformConfiguration : BaseMeasurementConfiguration<WaveformConfiguration>
    {
        /// <summary>
        /// Optional.
        /// </summary>
        [JsonProperty("xUnits", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string XUnits = null;

        /// <summary>
        /// Optional.
        /// </summary>
        [JsonProperty("yUnits", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string YUnits = null;
    }
}
