/*
 * Exercises the services behind the window without opening it: {{variable}} substitution, saving
 * and reloading the workspace, recovery from an unreadable workspace file, and both ScriptRunner
 * hooks together with ScriptRequestApi's accessors. The workspace and variable tests reach their
 * results through the shared WorkspaceManager and VariableManager state, reading it back with Load
 * where the point is what was saved.
 */
using ApiClient.Scripting;

namespace ApiClient.Tests
{
    public class CoreTests
    {
        [Fact]
        public void Substitute_ReplacesKnownWordNamesOnly()
        {
            Ui.ResetWorkspace();
            VariableManager.Variables["host"] = "example.org";
            VariableManager.Variables["a"] = "x";

            Assert.Equal("http://example.org/{{missing}}", VariableManager.Substitute("http://{{host}}/{{missing}}"));
            // Since a is defined, {{a-b}} staying whole shows a hyphenated name is not matched as
            // a.
            Assert.Equal("{{ host }} {{a-b}}", VariableManager.Substitute("{{ host }} {{a-b}}"));
        }

        [Fact]
        public void Workspace_SaveThenLoad_KeepsNodesAndVariables()
        {
            var request = new ApiNode { Name = "Get", Type = NodeType.Request, Request = new RequestData { Method = "PUT", Url = "u" } };
            Ui.ResetWorkspace(new ApiNode { Name = "Folder", Type = NodeType.Folder, Children = { request } });
            WorkspaceManager.Current.Variables["k"] = "v";
            WorkspaceManager.Save();

            var loaded = WorkspaceManager.Load();

            var child = Assert.Single(Assert.Single(loaded.Nodes).Children);
            // One tuple compare checks that Id, type and method all survive the round trip.
            Assert.Equal((request.Id, NodeType.Request, "PUT"), (child.Id, child.Type, child.Request!.Method));
            Assert.Equal("v", loaded.Variables["k"]);
            // Load also makes the loaded workspace the current one.
            Assert.Same(loaded, WorkspaceManager.Current);
        }

        [Fact]
        public void Workspace_UnreadableFile_IsCopiedAsideAndEmptyWorkspaceUsed()
        {
            Ui.ResetWorkspace();
            var folder = Path.GetDirectoryName(WorkspaceManager.FilePath)!;
            // Old backups are deleted first so Assert.Single sees only the one this Load makes.
            foreach (var old in Directory.GetFiles(folder, "*.bak")) File.Delete(old);
            File.WriteAllText(WorkspaceManager.FilePath, "{ not json");

            var loaded = WorkspaceManager.Load();

            Assert.Empty(loaded.Nodes);
            var backup = Assert.Single(Directory.GetFiles(folder, "workspace.json.corrupt-*.bak"));
            // The backup holds the broken text byte for byte.
            Assert.Equal("{ not json", File.ReadAllText(backup));
        }

        [Fact]
        public void PreRequestScript_ChangesTheRequest()
        {
            var request = new ScriptRequestApi { Url = "http://a" };

            new ScriptRunner().RunPreRequest(
                "request.setMethod('POST'); request.setUrl(request.getUrl() + '/b'); request.setHeader('X-A', '1'); request.setCookie('s', 'v');",
                request);

            // Each setter changes the ScriptRequestApi object itself, which is how MainWindow
            // picks up a script's changes.
            Assert.Equal(("POST", "http://a/b", "1", "v"), (request.Method, request.Url, request.Headers["X-A"], request.Cookies["s"]));
        }

        [Fact]
        public void PostResponseScript_ReadsResponseAndEnvSetSaves()
        {
            Ui.ResetWorkspace();
            var runner = new ScriptRunner();

            runner.RunPostResponse(
                "env.set('token', response.json.token); console.log(response.status + ' ' + response.statusText + ' ' + response.headers['Content-Type']);",
                201, "Created", "{\"token\":\"t-1\"}", new Dictionary<string, string> { ["Content-Type"] = "application/json" });

            Assert.Equal(new[] { "201 Created application/json" }, runner.ConsoleLogs);
            // Reading through a fresh Load rather than Current shows that env.set saved the
            // workspace, not just set a value in memory.
            Assert.Equal("t-1", WorkspaceManager.Load().Variables["token"]);
        }

        [Fact]
        public void ScriptErrors_AreLoggedNotThrown()
        {
            var runner = new ScriptRunner();

            // A body that is not JSON leaves response.json null, and the call to an undefined
            // function is logged instead of thrown, so three lines arrive.
            runner.RunPostResponse("console.log(response.json); console.error('bad'); undefinedFunction();", 500, "", "not json", new());

            Assert.Equal("null", runner.ConsoleLogs[0]);
            Assert.Equal("[error] bad", runner.ConsoleLogs[1]);
            Assert.StartsWith("[error] ", runner.ConsoleLogs[2]);
        }

        [Fact]
        public void ScriptRequestApi_HeaderNamesIgnoreCase_CookieNamesDoNot_BlankMethodIgnored()
        {
            var request = new ScriptRequestApi { Method = "GET" };
            request.setHeader("Content-Type", "a");
            request.setCookie("Session", "1");
            // A blank method is ignored, so the request stays GET.
            request.setMethod(" ");

            Assert.Equal("a", request.getHeader("content-type"));
            // Cookie names are case sensitive, so session does not find Session.
            Assert.Null(request.getCookie("session"));
            Assert.Equal("GET", request.getMethod());
        }
    }
}
