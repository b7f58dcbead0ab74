using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// The configuration for an eye measurement.
    /// </summary>
    public class EyeConfiguration : BaseMeasurementConfiguration<EyeConfiguration> 
    {
        /// <summary>
        /// The X axis units for an eye measurement.  Required for all types except N5981A.
        /// </summary>
        [JsonProperty("xUnits", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string XUnits = null;

        /// <summary>
        /// The Y axis units for an eye measurement.  Required for all types except N5981A.
        /// </summary>
        [JsonProperty("yUnits", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string YUnits = null;
    }
}
