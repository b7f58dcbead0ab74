/*
 * Sends requests from MainWindow to an HttpListener on the loopback address and checks what
 * arrived, what the window shows and what workspace.json holds afterwards. The listener records
 * the method, path and query, headers and body of each request and always answers with the same
 * JSON body and an X-Server header. xUnit makes a new instance for each test, so each test gets
 * its own listener on a free port and an empty received list, and Dispose closes it.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ApiClient.Tests
{
    public class SendTests : IDisposable
    {
        /// <summary>
        /// Filled from the listener's thread-pool task, hence the lock around Add; tests read it
        /// after Send has waited for the reply.
        /// </summary>
        private readonly List<(string Method, string PathAndQuery, System.Collections.Specialized.NameValueCollection Headers, string Body)> received = new();
        private readonly HttpListener listener = new();
        /// <summary>
        /// HttpListener prefixes must end with a slash, and the tests append paths such as "first"
        /// or "{{v}}" to this.
        /// </summary>
        private readonly string baseUrl = $"http://127.0.0.1:{FreePort()}/";

        /// <summary>A server on this machine that records each request and answers with JSON.</summary>
        public SendTests()
        {
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        lock (received)
                            received.Add((context.Request.HttpMethod, context.Request.Url.PathAndQuery, context.Request.Headers, reader.ReadToEnd()));
                    // The accessToken field is what the post-response script stores.
                    var body = Encoding.UTF8.GetBytes("{\"accessToken\":\"tok-1\"}");
                    context.Response.ContentType = "application/json";
                    context.Response.AddHeader("X-Server", "test");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => listener.Close();

        /// <summary>
        /// Binding to port 0 lets the system pick an unused port, which is read and then released.
        /// </summary>
        private static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        private static ApiNode Node(RequestData request) => new() { Name = "R", Type = NodeType.Request, Request = request };

        /// <summary>Opens the main window on the request, lets the test fill it in, and clicks Send.</summary>
        private static void SendFrom(ApiNode node, Func<MainWindow, Task> test) => Ui.WithForm(() => new MainWindow(), async window =>
        {
            var tree = Ui.Find<TreeView>(window, "treeView");
            // Matches by reference, so the node passed in must be a root node given to
            // ResetWorkspace.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Tag == node);
            await test(window);
        });

        /// <summary>
        /// Clicks Send, then polls every 20 ms until the button is enabled again or 30 seconds
        /// pass, expecting the button to be disabled while a send runs. Awaiting Task.Delay keeps
        /// the UI thread's message loop turning so the send can finish.
        /// </summary>
        private static async Task Send(MainWindow window)
        {
            var button = Ui.Find<Button>(window, "sendButton");
            button.PerformClick();
            for (var waited = 0; !button.Enabled && waited < 30_000; waited += 20)
                await Task.Delay(20);
        }

        private static string Text(MainWindow window, string name) => Ui.Find<Control>(window, name).Text;

        [Fact]
        public void Send_TypedRequest_ReachesServerAndShowsResponse()
        {
            var node = Node(new RequestData());
            Ui.ResetWorkspace(node).Variables["v"] = "val";
            SendFrom(node, async window =>
            {
                Ui.Find<ComboBox>(window, "methodComboBox").Text = "PUT";
                Ui.Find<TextBox>(window, "urlTextBox").Text = baseUrl + "{{v}}";
                Ui.Find<DataGridView>(window, "paramsGrid").Rows.Add("q", "{{v}} &");
                Ui.Find<DataGridView>(window, "headersGrid").Rows.Add("X-Token", "{{v}}");
                var cookies = Ui.Find<DataGridView>(window, "cookiesGrid");
                cookies.Rows.Add("a", "1");
                cookies.Rows.Add("b", "{{v}}");
                Ui.Find<ComboBox>(window, "bodyModeComboBox").SelectedItem = "raw";
                Ui.Find<TextBox>(window, "rawBodyTextBox").Text = "hello {{v}}";

                await Send(window);

                var got = received.Single();
                // Tracing with v=val: the URL path "{{v}}" becomes "/val"; the query value "{{v}}
                // &" becomes "val &", sent as "val%20%26"; the cookie rows join into "a=1; b=val";
                // the raw body becomes "hello val".
                Assert.Equal(("PUT", "/val?q=val%20%26", "val", "a=1; b=val", "hello val"),
                    (got.Method, got.PathAndQuery, got.Headers["X-Token"], got.Headers["Cookie"], got.Body));
                // With no Content-Type header row, a raw body goes out as text/plain.
                Assert.StartsWith("text/plain", got.Headers["Content-Type"]);
                Assert.Equal("200 OK", Text(window, "statusLabel"));
                Assert.Equal("{\"accessToken\":\"tok-1\"}", Text(window, "responseBodyTextBox"));
                var headers = Ui.Find<DataGridView>(window, "responseHeadersGrid").Rows.Cast<DataGridViewRow>()
                    .Select(r => r.Cells[0].Value + ": " + r.Cells[1].Value);
                Assert.Contains("X-Server: test", headers);
                Assert.Contains("Content-Type: application/json", headers);
                // The method typed in the window is written back, but the saved cookie keeps its
                // template, so substitution only touches what is sent.
                Assert.Equal(("PUT", "{{v}}"), (node.Request!.Method, Ui.Saved().Nodes[0].Request!.Cookies[1].Value));
            });
        }

        [Fact]
        public void Send_EachBodyMode_SendsItsContent_AndKeepsTheOtherStores()
        {
            var file = Path.Combine(Path.GetTempPath(), "upload.txt");
            File.WriteAllText(file, "file content");
            var node = Node(new RequestData
            {
                Method = "POST",
                Url = baseUrl,
                FormData = { new FormDataItem { Key = "text", Value = "{{v}}" }, new FormDataItem { Key = "doc", Type = "File", Value = file } },
                FormUrlEncoded = { new KeyValueItem { Key = "a", Value = "{{v}} 1" } },
                RawBody = "{\"x\": \"{{v}}\"}"
            });
            Ui.ResetWorkspace(node).Variables["v"] = "val";
            SendFrom(node, async window =>
            {
                // All four modes are sent from the same window and node, one after another, and
                // land in received in this order.
                foreach (var mode in new[] { "none", "form-data", "x-www-form-urlencoded", "raw" })
                {
                    Ui.Find<ComboBox>(window, "bodyModeComboBox").SelectedItem = mode;
                    // The header row is added only before raw, so the earlier modes are sent
                    // without it.
                    if (mode == "raw") Ui.Find<DataGridView>(window, "headersGrid").Rows.Add("Content-Type", "application/json");
                    await Send(window);
                }
            });

            Assert.Equal(("", null), (received[0].Body, received[0].Headers["Content-Type"]));
            Assert.StartsWith("multipart/form-data", received[1].Headers["Content-Type"]);
            // Quotes and the part's own Content-Type line are stripped so the check holds however
            // the part header is formatted.
            Assert.Contains("name=text\r\n\r\nval\r\n", received[1].Body.Replace("\"", "").Replace("Content-Type: text/plain; charset=utf-8\r\n", ""));
            Assert.Contains("filename=upload.txt", received[1].Body.Replace("\"", ""));
            Assert.Contains("file content", received[1].Body);
            // "{{v}} 1" becomes "val 1", and form encoding writes the space as "+".
            Assert.Equal(("a=val+1", "application/x-www-form-urlencoded"), (received[2].Body, received[2].Headers["Content-Type"]));
            Assert.Equal(("{\"x\": \"val\"}", "application/json"), (received[3].Body, received[3].Headers["Content-Type"]));
            var saved = Ui.Saved().Nodes[0].Request!;
            // Ending on raw saves that mode, yet the form-data and urlencoded rows stay stored,
            // two and one.
            Assert.Equal(("raw", 2, 1), (saved.BodyMode, saved.FormData.Count, saved.FormUrlEncoded.Count));
        }

        [Fact]
        public void PreRequestScript_ChangesThisSendOnly()
        {
            var node = Node(new RequestData
            {
                Url = baseUrl + "first",
                Cookies = { new KeyValueItem { Key = "keep", Value = "1" }, new KeyValueItem { Key = "drop", Value = "2" } },
                PreRequestScript = "request.setUrl(request.getUrl().replace('first', 'second')); request.setHeader('X-Added', '{{v}}'); request.removeCookie('drop');"
            });
            Ui.ResetWorkspace(node).Variables["v"] = "val";
            // Send itself serves as the test body, sending the request unchanged from the window.
            SendFrom(node, Send);

            var got = received.Single();
            // The script's changes reach the server: the URL rewritten to /second, the header with
            // its substituted value, and only the kept cookie.
            Assert.Equal(("/second", "val", "keep=1"), (got.PathAndQuery, got.Headers["X-Added"], got.Headers["Cookie"]));
            var saved = Ui.Saved().Nodes[0].Request!;
            Assert.Equal((baseUrl + "first", 0, 2), (saved.Url, saved.Headers.Count, saved.Cookies.Count));
        }

        [Fact]
        public void PostResponseScript_StoresVariable_AndLogsToConsole()
        {
            var node = Node(new RequestData
            {
                Url = baseUrl,
                PostResponseScript = "env.set('token', response.json.accessToken); console.log('got ' + response.status); console.error('done');"
            });
            Ui.ResetWorkspace(node);
            SendFrom(node, async window =>
            {
                await Send(window);
                // console.log lines appear as written, console.error lines with an "[error] "
                // prefix.
                Assert.Equal(new[] { "got 200", "[error] done" }, Ui.Find<TextBox>(window, "consoleTextBox").Lines);
            });

            Assert.Equal("tok-1", Ui.Saved().Variables["token"]);
        }

        [Fact]
        public void Send_Failing_ShowsErrorAndNoResponse()
        {
            var node = Node(new RequestData());
            Ui.ResetWorkspace(node);
            SendFrom(node, async window =>
            {
                // Three failures: a port with nothing listening, an empty URL and a malformed one.
                foreach (var url in new[] { $"http://127.0.0.1:{FreePort()}/", "", "http://[bad" })
                {
                    Ui.Find<TextBox>(window, "urlTextBox").Text = url;
                    await Send(window);
                    Assert.NotEqual("", Text(window, "statusLabel"));
                    Assert.DoesNotContain("OK", Text(window, "statusLabel"));
                    Assert.Equal("", Text(window, "responseBodyTextBox"));
                    // The button comes back on after a failure, which also lets Send stop waiting
                    // early.
                    Assert.True(Ui.Find<Button>(window, "sendButton").Enabled);
                }
            });
        }
    }
}
