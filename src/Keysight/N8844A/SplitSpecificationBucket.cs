using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Contains bucket to split measurements with their respective properties.
    /// </summary>
    public class SplitSpecificationBucket 
    {
        /// <summary>
        /// Property definition values to combine into a single bucket.
        /// </summary>
        public List<string> Values { get; set; } = new List<string>();
        /// <summary>
        /// The minimum value to include in this bucket.  Only valid for decimal and integer types.  May also include a maximumValue.
        /// </summary>
        public double? MinimumValue { get; set; }
        /// <summary>
        /// The maximum value to include in this bucket.  Only valid for decimal and integer types.  May also include a minimumValue.
        /// </summary>
        public double? MaximumValue { get; set; }
        /// <summary>
        /// The minimum value to include in this bucket.  Only valid for dateTime property.  May also include a maxmimuDate.
        /// </summary>
        public DateTime? MinimumDate { get; set; }
        /// <summary>
        /// The maximum value to include in this bucket.  Only valid for dateTime property.  May also include a minimumDate.
        /// </summary>
        public DateTime? MaximumDate { get; set; }
        /// <summary>
        /// Indicates whether null values or values not listed in any other bucket should be included in this bucket.
        /// </summary>
        public bool? IncludesNull { get; set; }
    }
}
