using System.Collections.Generic;

namespace Keysight.N8844A
{
    /// <summary>
    /// Specify histogram and explanations of groupings
    /// </summary>
    public class AnalysisRequest
    {
        /// <summary>
        /// The split request used to determine all the measurements of interest, whether they are hidden and any filters to be applied.
        /// </summary>
        public SplitRequest SplitRequest { get; set; }

        /// <summary>
        /// Each property is listed by id.  Included properties are listed in the most important first order.Only properties listed will be used to create the groupings.
        /// </summary>
        public List<int> ExcludedPropertyDefinitionIds { get; set; }
    }
}
