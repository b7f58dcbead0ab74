/*
 * Runs user JavaScript through Jint before a request and after a response. Each run creates a
 * fresh engine with recursion, time and statement limits and exposes env and console to the
 * script. A setup step for each phase then adds either the request object or a response object
 * built from JSON literals. Console output and error messages collect in ConsoleLogs across all
 * runs of the same runner.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Jint;

namespace ApiClient.Scripting;

public class ScriptRunner
{
    public List<string> ConsoleLogs { get; } = new();

    public void RunPreRequest(string script, ScriptRequestApi requestApi)
    {
        if (string.IsNullOrWhiteSpace(script))
            return;

        RunScript(script, engine =>
        {
            engine.SetValue("request", requestApi);
        });
    }

    public void RunPostResponse(string script, int statusCode, string statusText, string body, Dictionary<string, string> headers)
    {
        if (string.IsNullOrWhiteSpace(script))
            return;

        RunScript(script, engine =>
        {
            // Serializing each value turns it into a valid script literal: a body of {"a":1}
            // becomes "{\"a\":1}", which JSON.parse turns back into an object, while a body that
            // is not JSON leaves json null.
            string bodyJson = JsonSerializer.Serialize(body);
            string statusTextJson = JsonSerializer.Serialize(statusText ?? "");
            string headersJson = JsonSerializer.Serialize(headers);

            string responseSetup = $@"
var response = {{
    status: {statusCode},
    statusText: {statusTextJson},
    body: {bodyJson},
    headers: {headersJson},
    json: (function() {{
        try {{ return JSON.parse({bodyJson}); }}
        catch (e) {{ return null; }}
    }})()
}};";

            engine.Execute(responseSetup);
        });
    }

    private void RunScript(string script, Action<Engine> setup)
    {
        var envApi = new ScriptEnvironmentApi();
        var consoleApi = new ScriptConsoleApi(ConsoleLogs);

        var engine = new Engine(options =>
        {
            options.LimitRecursion(200);
            options.TimeoutInterval(TimeSpan.FromSeconds(3));
            options.MaxStatements(200_000);
        });

        engine.SetValue("env", envApi);
        engine.SetValue("console", consoleApi);

        // Setup must run before Execute so that request or response already exists when the script
        // starts.
        setup(engine);

        try
        {
            engine.Execute(script);
        }
        catch (Exception ex)
        {
            // Script errors, including exceeded engine limits, are logged rather than rethrown.
            ConsoleLogs.Add("[error] " + ex.Message);
        }
    }
}
