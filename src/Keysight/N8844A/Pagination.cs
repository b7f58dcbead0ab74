using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Paging window with an optional sort order. When Order is null no sort is sent.
    /// </summary>
    public class Pagination 
    {
        /// <summary>
        /// Gets or Sets StartIndex
        /// </summary>
        public int StartIndex { get; set; }
        /// <summary>
        /// Gets or Sets PageLimit
        /// </summary>
        public int PageLimit { get; set; }
        /// <summary>
        /// Gets or Sets Order
        /// </summary>
        public Order Order { get; set; }
    }
}
