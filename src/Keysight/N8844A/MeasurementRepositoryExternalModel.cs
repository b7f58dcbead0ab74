using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Keysight.N8844A
{
    /// <summary>
    /// Denotes a particular measurement.  Note that this typing is not used in the API call but the underlying client changes based on this type input.
    /// </summary>
    public static class MeasurementTypes
    {
        /// <summary>
        /// These values must match the measurementType strings the repository uses.
        /// </summary>
        public const string Scalar = "scalar";
        public const string Waveform = "waveform";
        public const string Constellation = "constellation";
        public const string Eye = "eye";
    }

    /// <summary>
    /// Denotes a particular measurement's result.  Note that this typing is not used in the API call but the underlying client changes based on this type input.
    /// </summary>
    public interface IMeasurementValue
    {
        /// <summary>
        /// Shared by the result types so that MeasurementWithId.GetValue can be constrained to
        /// them.
        /// </summary>
        JObject ToJObject();
    }

    /// <summary>
    /// Denotes a particular measurement's configuration.  Note that this typing is not used in the API call but the underlying client changes based on this type input.
    /// </summary>
    public interface IMeasurementConfiguration
    {
        /// <summary>
        /// Lets MeasurementDefinition.SetConfiguration store any configuration type as raw JSON.
        /// </summary>
        JObject ToJObject();
    }
    /// <summary>
    /// EnumMember values give the wire names used by a string enum converter; the numbers are used
    /// when no such converter is set.
    /// </summary>
    public enum PropertyType
    {
        /// <summary>
        /// Enum DateTime for "DateTime"
        /// </summary>
        [EnumMember(Value = "DateTime")]
        DateTime = 0,
        /// <summary>
        /// Enum Decimal for "Decimal"
        /// </summary>
        [EnumMember(Value = "Decimal")]
        Decimal = 1,
        /// <summary>
        /// Enum Integer for "Integer"
        /// </summary>
        [EnumMember(Value = "Integer")]
        Integer = 2,
        /// <summary>
        /// Enum Text for "Text"
        /// </summary>
        [EnumMember(Value = "Text")]
        Text = 3,
        /// <summary>
        /// Enum Version for "Version"
        /// </summary>
        [EnumMember(Value = "Version")]
        Version = 4,
        /// <summary>
        /// Enum Boolean for "Boolean"
        /// </summary>
        [EnumMember(Value = "Boolean")]
        Boolean = 5
    }
    /// <summary>
    /// Grants a permission to a user pattern or a group pattern. '*' wildcards are allowed in both
    /// names.
    /// </summary>
    public class PermissionMapping
    {
        /// <summary>
        /// Name of user to map permissions to.  Wildcard (*) can be used in multiple locations.
        /// </summary>
        [JsonProperty("username", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Username { get; set; }
        /// <summary>
        /// Name of group to map permissions to.  Wildcard (*) can be used in multiple locations.
        /// </summary>
        [JsonProperty("groupName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string GroupName { get; set; }
        /// <summary>
        /// Gets or Sets Permission
        /// </summary>
        [JsonProperty("permission", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DatasetPermission Permission { get; set; }
    }
}
