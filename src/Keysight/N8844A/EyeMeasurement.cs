using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Holds the measurement result of an eye measurement
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EyeMeasurement : BaseMeasurementValue<EyeMeasurement>
    {
        /// <summary>
        /// Number of columns in histogram
        /// </summary>
        [JsonProperty("width", Required = Newtonsoft.Json.Required.Always)]
        public int Width { get; set; }

        /// <summary>
        /// Number of rows in histogram
        /// </summary>
        [JsonProperty("height", Required = Newtonsoft.Json.Required.Always)]
        public int Height { get; set; }

        /// <summary>
        /// X-axis value corresponding to first column
        /// </summary>
        [JsonProperty("xMin", Required = Newtonsoft.Json.Required.Always)]
        public double XMin { get; set; }

        /// <summary>
        /// Y-axis value corresponding to first row
        /// </summary>
        [JsonProperty("yMin", Required = Newtonsoft.Json.Required.Always)]
        public double YMin { get; set; }

        /// <summary>
        /// xRange between all histogram columns
        /// </summary>
        [JsonProperty("xRange", Required = Newtonsoft.Json.Required.Always)]
        public double XRange { get; set; }

        /// <summary>
        /// yRange between all histogram rows
        /// </summary>
        [JsonProperty("yRange", Required = Newtonsoft.Json.Required.Always)]
        public double YRange { get; set; }

        /// <summary>
        /// Histogram of values in range of xMin/yMin to xMin + (width - 1 * xRange)/yMin + (height - 1 * yRange).  Data will be reported in row order meaning that points will be populated in the following order:<br />(xMin, yMin), (xMin + xRange, yMin),..., (xMin + ((width - 1) * xRange), yMin), (xMin, yMin + yRange), (xMin + xRange, yMin + yRange)...
        /// </summary>
        [JsonProperty("histogram", Required = Newtonsoft.Json.Required.Always)]
        public List<byte> Histogram { get; set; }
    }
}
