/*
 * JSON shapes for the KCS token exchange and for the application list that AuthClient searches to
 * locate N8844A.
 */
using Newtonsoft.Json;


namespace Keysight.Kcs
{
    /// <summary>
    /// Opt-in serialization sends only the attributed properties.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class KcsTokenRequest
    {
        [JsonProperty("clientId", Required = Required.Always)]
        public string ClientId { get; set; }
        [JsonProperty("clientSecret", Required = Required.Always)]
        public string ClientSecret { get; set; }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class KcsToken
    {
        /// <summary>
        /// If the response lacks accessToken, deserialization fails.
        /// </summary>
        [JsonProperty("accessToken", Required = Required.Always)]
        public string AccessToken { get; set; }
    }
    public class ApplicationInformation
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("secure")]
        public bool Secure { get; set; }
        /// <summary>
        /// The JSON key ipAddress fills Hostname.
        /// </summary>
        [JsonProperty("ipAddress")]
        public string Hostname { get; set; }
        /// <summary>
        /// The port is kept as text and inserted into the URL unchanged.
        /// </summary>
        [JsonProperty("port")]
        public string Port { get; set; }
    }
}
