using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// A constellation center. Index is what ConstellationPoint.CenterIndex points at, so it should
    /// be unique within one configuration.
    /// </summary>
    public class ConstellationCenter
    {
        /// <summary>
        /// The X coordinate of the center.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// The Y coordinate of the center.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// A unique identifier for this constellation center.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// A symbol used to represent this constellation point.
        /// </summary>
        public string Symbol { get; set; }
    }
}
