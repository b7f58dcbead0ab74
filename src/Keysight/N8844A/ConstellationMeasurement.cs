using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Result of a constellation measurement. Points keep the JSON names given by the serializer
    /// defaults.
    /// </summary>
    public class ConstellationMeasurement : BaseMeasurementValue<ConstellationMeasurement>
    {
        /// <summary>
        /// The points of the constellation measurement.
        /// </summary>
        public List<ConstellationPoint> Points { get; set; }
    }
}
