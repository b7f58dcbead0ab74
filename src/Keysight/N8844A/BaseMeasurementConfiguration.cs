using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Represents a measurement in the measurement repository.
    /// </summary>
    public class BaseMeasurementConfiguration<T> : IMeasurementConfiguration
    {
        /// <summary>
        /// Serializes the concrete instance, so the subclass's own fields and JSON names are
        /// included.
        /// </summary>
        public JObject ToJObject()
        {
            return JObject.FromObject(this);
        }

        /// <summary>
        /// T is the subclass itself, so each configuration type gets a typed parser.
        /// </summary>
        public static T FromJObject(JObject jObject)
        {
            return jObject.ToObject<T>();
        } 
    }
}
