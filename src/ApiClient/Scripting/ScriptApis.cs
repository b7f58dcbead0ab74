/*
 * Defines the three objects that scripts can use. The environment object reads and writes the
 * current workspace's variables and saves the workspace after each change. The console object
 * appends text lines to a list supplied by the caller. The request object holds a method, a URL,
 * headers matched case-insensitively and cookies matched case-sensitively. On writes, blank keys
 * or names are ignored and null values are stored as empty strings.
 */
using System.Collections.Generic;

namespace ApiClient.Scripting;

public class ScriptEnvironmentApi
{
    public void set(string key, string value)
    {
        if (string.IsNullOrWhiteSpace(key))
            return;

        WorkspaceManager.Current.Variables[key] = value ?? "";
        // Saving on every set means each value a script writes is persisted at once.
        WorkspaceManager.Save();
    }

    public string? get(string key)
    {
        if (!WorkspaceManager.Current.Variables.TryGetValue(key, out string? value))
            return null;

        return value;
    }

    public bool has(string key)
    {
        return WorkspaceManager.Current.Variables.ContainsKey(key);
    }

    public void remove(string key)
    {
        // Saves only when the key was actually present and removed.
        if (WorkspaceManager.Current.Variables.Remove(key))
            WorkspaceManager.Save();
    }
}

public class ScriptConsoleApi
{
    /// <summary>
    /// The caller owns this list, so lines from every script run collect in the same place.
    /// </summary>
    private readonly List<string> _logs;

    public ScriptConsoleApi(List<string> logs)
    {
        _logs = logs;
    }

    public void log(object value)
    {
        _logs.Add(value?.ToString() ?? "null");
    }

    public void error(object value)
    {
        _logs.Add("[error] " + (value?.ToString() ?? "null"));
    }
}

public class ScriptRequestApi
{
    public string Method { get; set; } = "GET";

    public string Url { get; set; } = "";

    public Dictionary<string, string> Headers { get; } = new(StringComparer.OrdinalIgnoreCase);

    public Dictionary<string, string> Cookies { get; } = new(StringComparer.Ordinal);

    public string getMethod() => Method;

    public void setMethod(string method)
    {
        // A blank method keeps the current one, whereas setUrl accepts an empty string and ignores
        // only null.
        Method = string.IsNullOrWhiteSpace(method) ? Method : method;
    }

    public string getUrl() => Url;

    public void setUrl(string url)
    {
        Url = url ?? Url;
    }

    public void setHeader(string key, string value)
    {
        if (string.IsNullOrWhiteSpace(key))
            return;

        Headers[key] = value ?? "";
    }

    public string? getHeader(string key)
    {
        return Headers.TryGetValue(key, out string? value) ? value : null;
    }

    public void setCookie(string name, string value)
    {
        if (string.IsNullOrWhiteSpace(name))
            return;

        Cookies[name] = value ?? "";
    }

    public string? getCookie(string name)
    {
        // The null check is needed here because Dictionary lookup throws on a null key.
        return name != null && Cookies.TryGetValue(name, out string? value) ? value : null;
    }

    public void removeCookie(string name)
    {
        if (name != null)
            Cookies.Remove(name);
    }
}
