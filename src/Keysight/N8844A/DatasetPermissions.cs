using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Permission settings for a dataset. These are public fields, not properties; Newtonsoft still
    /// serializes them, and null members are left out.
    /// </summary>
    public class DatasetPermissions 
    {
        /// <summary>
        /// Optional.  Default value is NONE.<br />
        /// </summary>
        [JsonProperty("defaultPermission", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DatasetPermission DefaultPermission;

        /// <summary>
        /// A wildcard mapping of permissions to users and groups.
        /// </summary>
        [JsonProperty("permissions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public List<PermissionMapping> Permissions;
    }
}
