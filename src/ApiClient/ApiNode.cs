/*
 * Plain data model for the workspace tree. Each ApiNode has an Id, a display name, a NodeType, an
 * optional RequestData and nested Children. RequestData describes one HTTP request: method, URL,
 * header, cookie and param lists, a body-mode string beside form-data, URL-encoded and raw body
 * fields, and two scripts. Every collection starts empty rather than null.
 */
namespace ApiClient
{
    public class ApiNode
    {
        /// <summary>
        /// Each new instance gets a fresh GUID string; a node read from JSON keeps the Id stored
        /// there, because the setter replaces the default.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; } = "New Item";
        public NodeType Type { get; set; }
        public RequestData? Request { get; set; }
        public List<ApiNode> Children { get; set; } = new();
    }

    public class RequestData
    {
        public string Method { get; set; } = "GET";
        public string Url { get; set; } = "";
        public List<KeyValueItem> Headers { get; set; } = new();
        public List<KeyValueItem> Cookies { get; set; } = new();
        public List<KeyValueItem> Params { get; set; } = new();

        public string BodyMode { get; set; } = "none";

        public List<FormDataItem> FormData { get; set; } = new();
        public List<KeyValueItem> FormUrlEncoded { get; set; } = new();
        public string RawBody { get; set; } = "";

        public string PreRequestScript { get; set; } = "";
        public string PostResponseScript { get; set; } = "";
    }

    public class KeyValueItem
    {
        public string Key { get; set; } = "";
        public string Value { get; set; } = "";
    }

    public class FormDataItem
    {
        public string Key { get; set; } = "";
        public string Type { get; set; } = "Text";
        public string Value { get; set; } = "";
    }
}
