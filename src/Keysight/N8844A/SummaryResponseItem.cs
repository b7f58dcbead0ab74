using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Contains information relevant to a particular detailed summary grouping.
    /// </summary>
    public class SummaryResponseItem
    {
        /// <summary>
        /// Can contain multiple indices when a measurement has multiple properties or a date or number range.
        /// </summary>
        public List<int> BucketIndices;
        /// <summary>
        /// Please check individual summary documentation for information on the form of this section
        /// </summary>
        public JObject Summary;
    }
}
