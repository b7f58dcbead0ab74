using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Centers carry no JsonProperty, so they use the default name; ValidDistance defaults to 0
    /// when absent.
    /// </summary>
    public class ConstellationConfiguration : BaseMeasurementConfiguration<ConstellationConfiguration>
    {
        /// <summary>
        /// The constellation centers.
        /// </summary>
        public List<ConstellationCenter> Centers { get; set; }

        /// <summary>
        /// The threshold for marking measurement results as invalid.  N8844A will mark results invalid whenever all points are further from any constellation center than this value.
        /// </summary>
        [JsonProperty("validDistance", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double ValidDistance { get; set; }
    }
}
