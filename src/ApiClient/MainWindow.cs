/*
 * Drives the request-collection window: a tree of folder and request nodes on one side, an editor
 * for the selected request on the other, and a send path that runs scripts around one HTTP call.
 * Each TreeNode's Tag points at the ApiNode it shows, and adding, renaming, deleting and importing
 * change both the tree and WorkspaceManager.Current.Nodes before saving. currentNode is the state
 * the editor methods share: ShowRequest fills the controls from it, and SaveEditor writes them
 * back. Sending copies the request into a ScriptRequestApi, runs the pre-request script on that
 * copy, builds an HttpRequestMessage with {{variables}} substituted, then shows the response and
 * runs the post-response script.
 */
using System.Drawing;
using System.Net.Http;
using System.Text.Json;
using ApiClient.Scripting;
using ApiClient.Themes;

namespace ApiClient
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// One client for every send. Its own cookie handling is off, because the Cookies tab goes
        /// out as one Cookie header.
        /// </summary>
        private static readonly HttpClient Http = new(new HttpClientHandler { UseCookies = false });

        /// <summary>The request node whose RequestData the editor shows, or null.</summary>
        private ApiNode? currentNode;

        /// <summary>
        /// Order matters here: InitializeComponent creates every control used below, and the theme
        /// handler is detached when the window closes so the ThemeManager.Changed event stops
        /// calling into a closed window.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // The window icon is built from the favicon resource bytes.
            using var ms = new MemoryStream(Properties.Resources.favicon);
            this.Icon = new Icon(ms);
            this.Text = "API Client";
            requestTabs.UpdateItemSize();
            responseTabs.UpdateItemSize();
            ThemeManager.Register(this);
            // The context menu is not a child of the form, so Apply does not reach it.
            ThemeManager.ApplyTo(treeContextMenu);
            BuildThemeMenu();
            ThemeManager.Changed += OnThemeChanged;
            FormClosed += (_, _) => ThemeManager.Changed -= OnThemeChanged;

            // The tree is built once from the loaded workspace; each top-level node brings its
            // whole subtree through CreateTreeNode.
            foreach (var node in WorkspaceManager.Current.Nodes)
                treeView.Nodes.Add(CreateTreeNode(node));
            // Nothing is selected yet, so this starts with currentNode null and the editor hidden.
            ShowRequest(null);
        }

        /// <summary>
        /// Runs on every theme change: the context menu needs ApplyTo again, and the menu is
        /// rebuilt so the check mark moves to the new current theme.
        /// </summary>
        private void OnThemeChanged(Theme theme)
        {
            ThemeManager.ApplyTo(treeContextMenu);
            BuildThemeMenu();
        }

        private void BuildThemeMenu()
        {
            // Clearing first keeps repeated builds from stacking duplicate items.
            themeMenu.DropDownItems.Clear();
            foreach (var theme in ThemeManager.Available)
            {
                var item = new ToolStripMenuItem(theme.Name) { Checked = theme == ThemeManager.Current };
                // The lambda captures this iteration's theme, so each item switches to its own
                // theme by name.
                item.Click += (_, _) => ThemeManager.SetTheme(theme.Name);
                themeMenu.DropDownItems.Add(item);
            }
            themeMenu.DropDownItems.Add(new ToolStripSeparator());
            // The reload entry is re-added below the separator on every rebuild.
            themeMenu.DropDownItems.Add("Reload themes", null, (_, _) => ThemeManager.Reload());
        }

        private void variablesMenuItem_Click(object? sender, EventArgs e)
        {
            using var form = new VariablesForm();
            form.ShowDialog(this);
        }

        private void scriptingGuideMenuItem_Click(object? sender, EventArgs e)
        {
            new ScriptHelpForm().Show(this);
        }

        private void MainWindow_FormClosing(object? sender, FormClosingEventArgs e)
        {
            // Open edits are written into the workspace before the final save, so closing keeps
            // what was typed.
            SaveEditor();
            WorkspaceManager.Save();
        }

        // ---------------- tree ----------------

        private static TreeNode CreateTreeNode(ApiNode node)
        {
            // Children are added recursively, so a folder's whole subtree is built; every handler
            // reads the model back through Tag.
            var treeNode = new TreeNode(node.Name) { Tag = node };
            foreach (var child in node.Children)
                treeNode.Nodes.Add(CreateTreeNode(child));
            return treeNode;
        }

        /// <summary>A right click selects the node, so the context menu acts on it.</summary>
        private void treeView_NodeMouseClick(object? sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right) treeView.SelectedNode = e.Node;
        }

        private void treeView_AfterSelect(object? sender, TreeViewEventArgs e)
        {
            // The editor still holds the node selected before, so it is written back first.
            SaveEditor();
            // A folder, or no node at all, reaches ShowRequest as a non-request or null and hides
            // the editor.
            ShowRequest(e.Node?.Tag as ApiNode);
        }

        private void newFolderMenuItem_Click(object? sender, EventArgs e) =>
            AddNode(new ApiNode { Name = "New Folder", Type = NodeType.Folder });

        private void newRequestMenuItem_Click(object? sender, EventArgs e) =>
            AddNode(new ApiNode { Name = "New Request", Type = NodeType.Request, Request = new RequestData() });

        /// <summary>Into the selected folder, else at the root.</summary>
        private void AddNode(ApiNode node)
        {
            var treeNode = CreateTreeNode(node);
            var selected = treeView.SelectedNode;
            // Only a selected folder takes children; with a request selected, or nothing, the new
            // node goes to the root, not beside the request.
            if (selected?.Tag is ApiNode { Type: NodeType.Folder } folder)
            {
                // The model list and the tree are changed together so the two stay in step.
                folder.Children.Add(node);
                selected.Nodes.Add(treeNode);
            }
            else
            {
                WorkspaceManager.Current.Nodes.Add(node);
                treeView.Nodes.Add(treeNode);
            }
            WorkspaceManager.Save();
            // Selecting the new node fires AfterSelect, which writes back the previous editor and
            // shows the new node.
            treeView.SelectedNode = treeNode;
        }

        private void renameMenuItem_Click(object? sender, EventArgs e)
        {
            // BeginEdit works because the designer turns LabelEdit on; the typed name arrives in
            // treeView_AfterLabelEdit.
            treeView.SelectedNode?.BeginEdit();
        }

        private void treeView_AfterLabelEdit(object? sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit was cancelled; a blank one is refused.
            if (e.Label == null || e.Node?.Tag is not ApiNode node) return;
            if (string.IsNullOrWhiteSpace(e.Label))
            {
                // Cancelling puts the old label back, so tree and model keep the same name.
                e.CancelEdit = true;
                return;
            }
            // The name is stored exactly as typed, surrounding spaces included.
            node.Name = e.Label;
            WorkspaceManager.Save();
        }

        private void deleteMenuItem_Click(object? sender, EventArgs e)
        {
            var treeNode = treeView.SelectedNode;
            if (treeNode?.Tag is not ApiNode node) return;
            // A node under a folder is removed from that folder's Children; a top-level node has
            // no Parent and is removed from the root list.
            var siblings = treeNode.Parent?.Tag is ApiNode parent ? parent.Children : WorkspaceManager.Current.Nodes;
            // Removing the node from its list also drops its Children, so the whole subtree leaves
            // the model.
            siblings.Remove(node);
            // The editor shows the deleted node or nothing, so nothing is written back.
            currentNode = null;
            // If removal changes the selection, AfterSelect calls SaveEditor, which returns at
            // once because currentNode is already null.
            treeNode.Remove();
            WorkspaceManager.Save();
        }

        // ---------------- import ----------------

        private void importMenuItem_Click(object? sender, EventArgs e)
        {
            using var dialog = new OpenFileDialog { Filter = "JSON files (*.json)|*.json|All files (*.*)|*.*" };
            // Cancel returns before any file is read.
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                ImportFile(dialog.FileName);
            }
            catch (Exception ex)
            {
                // Any failure, from a missing file to bad JSON, is reported in a message box and
                // the window keeps running.
                MessageBox.Show(this, ex.Message, "Import failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads a JSON array of ImportNodeDto. Every node is converted before any is added, so a
        /// file of another shape throws and leaves the workspace as it was.
        /// </summary>
        internal void ImportFile(string path)
        {
            // A file holding the JSON literal null deserializes to null, which is turned into a
            // JsonException so it reaches the same message box.
            var items = JsonSerializer.Deserialize<List<ImportNodeDto>>(File.ReadAllText(path))
                ?? throw new JsonException("The file holds no list of nodes.");
            // ToList forces every conversion now, before the loop touches the workspace.
            var nodes = items.Select(FromImport).ToList();
            foreach (var node in nodes)
            {
                WorkspaceManager.Current.Nodes.Add(node);
                treeView.Nodes.Add(CreateTreeNode(node));
            }
            WorkspaceManager.Save();
        }

        /// <summary>
        /// A DTO without a Request becomes a folder and one with a Request becomes a request node;
        /// fields are copied one by one, so a RequestData member not listed here, such as Cookies,
        /// keeps its initial value. Children convert recursively.
        /// </summary>
        private static ApiNode FromImport(ImportNodeDto dto)
        {
            var r = dto.Request;
            return new ApiNode
            {
                Name = dto.Name,
                Type = r == null ? NodeType.Folder : NodeType.Request,
                Request = r == null ? null : new RequestData
                {
                    Method = r.Method,
                    Url = r.Url,
                    Headers = r.Headers,
                    Params = r.Params,
                    BodyMode = r.BodyMode,
                    FormData = r.FormData,
                    FormUrlEncoded = r.FormUrlEncoded,
                    RawBody = r.RawBody,
                    PreRequestScript = r.PreRequestScript,
                    PostResponseScript = r.PostResponseScript
                },
                Children = dto.Children.Select(FromImport).ToList()
            };
        }

        // ---------------- request editor ----------------

        /// <summary>Shows the editor for a request node; hides it for a folder or none.</summary>
        private void ShowRequest(ApiNode? node)
        {
            // A folder or null both leave currentNode null, which hides the whole editor.
            currentNode = node?.Type == NodeType.Request ? node : null;
            editorPanel.Visible = currentNode != null;
            // Response and console are cleared on every change of node, so output from one request
            // never shows under another.
            ShowResponse(null, null);
            consoleTextBox.Clear();
            if (currentNode == null) return;

            // A request node that has no RequestData gets a new one here, so the controls below
            // and a later SaveEditor always have one to work with.
            var r = currentNode.Request ??= new RequestData();
            // Setting Text rather than SelectedIndex lets a method outside the list show as typed.
            methodComboBox.Text = r.Method;
            urlTextBox.Text = r.Url;
            FillGrid(paramsGrid, r.Params);
            FillGrid(headersGrid, r.Headers);
            FillGrid(cookiesGrid, r.Cookies);
            FillGrid(urlEncodedGrid, r.FormUrlEncoded);
            formDataGrid.Rows.Clear();
            // Form-data rows carry three cells, Key, Type and Value, matching the Type column the
            // designer inserts at index 1.
            foreach (var item in r.FormData)
                formDataGrid.Rows.Add(item.Key, item.Type, item.Value);
            rawBodyTextBox.Text = r.RawBody;
            // An unknown or missing BodyMode gives IndexOf -1, which Math.Max turns into 0, the
            // none entry.
            bodyModeComboBox.SelectedIndex = Math.Max(0, bodyModeComboBox.Items.IndexOf(r.BodyMode));
            // Called directly because setting SelectedIndex to the index it already has raises no
            // SelectedIndexChanged, which would leave the previous node's body editor showing.
            bodyModeComboBox_SelectedIndexChanged(this, EventArgs.Empty);
            preRequestTextBox.Text = r.PreRequestScript;
            postResponseTextBox.Text = r.PostResponseScript;
        }

        /// <summary>Writes what is typed back into the shown node's RequestData and saves.</summary>
        private void SaveEditor()
        {
            // Returns when no request is shown, which covers folders and the time after a delete.
            if (currentNode?.Request is not RequestData r) return;
            r.Method = methodComboBox.Text;
            r.Url = urlTextBox.Text;
            r.Params = ReadGrid(paramsGrid);
            r.Headers = ReadGrid(headersGrid);
            r.Cookies = ReadGrid(cookiesGrid);
            r.FormUrlEncoded = ReadGrid(urlEncodedGrid);
            // The grid's trailing new-entry row is skipped, and a Type cell left empty is stored
            // as Text.
            r.FormData = formDataGrid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow)
                .Select(row => new FormDataItem { Key = Cell(row, 0), Type = Cell(row, 1) is { Length: > 0 } type ? type : "Text", Value = Cell(row, 2) })
                .ToList();
            r.BodyMode = (string)bodyModeComboBox.SelectedItem;
            r.RawBody = rawBodyTextBox.Text;
            r.PreRequestScript = preRequestTextBox.Text;
            r.PostResponseScript = postResponseTextBox.Text;
            // Every call saves the whole workspace, so selecting, sending and closing each trigger
            // a save.
            WorkspaceManager.Save();
        }

        private static void FillGrid(DataGridView grid, IEnumerable<KeyValueItem> items)
        {
            // Clearing first makes the grid show exactly the given items.
            grid.Rows.Clear();
            foreach (var item in items)
                grid.Rows.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Rows come back in grid order with blank keys kept; WithKey drops those only when
        /// sending.
        /// </summary>
        private static List<KeyValueItem> ReadGrid(DataGridView grid) =>
            grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow)
                .Select(row => new KeyValueItem { Key = Cell(row, 0), Value = Cell(row, 1) })
                .ToList();

        /// <summary>
        /// A cell never edited has a null Value and reads as an empty string, so no item holds a
        /// null Key or Value.
        /// </summary>
        private static string Cell(DataGridViewRow row, int index) => row.Cells[index].Value?.ToString() ?? "";

        /// <summary>Switching the mode shows its editor; all three stores are kept.</summary>
        private void bodyModeComboBox_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Any other mode, none included, hides all three editors and leaves only the mode list
            // on the Body tab.
            var mode = bodyModeComboBox.SelectedItem as string;
            formDataGrid.Visible = mode == "form-data";
            urlEncodedGrid.Visible = mode == "x-www-form-urlencoded";
            rawBodyTextBox.Visible = mode == "raw";
        }

        // ---------------- send ----------------

        private async void sendButton_Click(object? sender, EventArgs e)
        {
            // Nothing is sent unless a request is shown; SaveEditor then makes r match the screen.
            if (currentNode?.Request is not RequestData r) return;
            SaveEditor();

            // The script works on a copy, so its changes count for this send only.
            var runner = new ScriptRunner();
            var requestApi = new ScriptRequestApi { Method = r.Method, Url = r.Url };
            // Rows with blank keys are left out, and a later row with the same key overwrites an
            // earlier one in the script's dictionaries.
            foreach (var header in WithKey(r.Headers)) requestApi.Headers[header.Key] = header.Value;
            foreach (var cookie in WithKey(r.Cookies)) requestApi.Cookies[cookie.Key] = cookie.Value;
            runner.RunPreRequest(r.PreRequestScript, requestApi);

            // Disabling Send stops a second click from starting another send while this one
            // awaits; finally turns it back on.
            sendButton.Enabled = false;
            ShowResponse("Sending...", null);
            try
            {
                using var request = BuildRequest(r, requestApi);
                // The await resumes on the UI thread, so the controls below can be set directly.
                using var response = await Http.SendAsync(request);
                var body = await response.Content.ReadAsStringAsync();
                var headers = new Dictionary<string, string>();
                // Response and content headers merge into one dictionary; several values for one
                // name are joined, e.g. two Set-Cookie values become "a=1, b=2".
                foreach (var header in response.Headers.Concat(response.Content.Headers))
                    headers[header.Key] = string.Join(", ", header.Value);

                // ShowResponse clears the headers grid, so the grid is filled only after it; the
                // status reads e.g. "404 Not Found".
                ShowResponse($"{(int)response.StatusCode} {response.ReasonPhrase}", body);
                FillGrid(responseHeadersGrid, headers.Select(h => new KeyValueItem { Key = h.Key, Value = h.Value }));
                // The post-response script sees the same status, body and merged headers the
                // window shows.
                runner.RunPostResponse(r.PostResponseScript, (int)response.StatusCode, response.ReasonPhrase ?? "", body, headers);
            }
            catch (Exception ex)
            {
                // Errors from building or sending take the status line's place, with the inner
                // exception's message used when there is one.
                ShowResponse(ex.InnerException?.Message ?? ex.Message, null);
            }
            finally
            {
                sendButton.Enabled = true;
                // Console lines from the scripts are shown even when the send failed.
                consoleTextBox.Lines = runner.ConsoleLogs.ToArray();
            }
        }

        /// <summary>Method, URL, headers and cookies come from the script's request; {{variables}}
        /// are resolved after the script has run.</summary>
        private static HttpRequestMessage BuildRequest(RequestData r, ScriptRequestApi requestApi)
        {
            // Substitution runs on the script's URL, so {{names}} a script writes are still
            // resolved.
            var url = VariableManager.Substitute(requestApi.Url);
            // Keys and values are substituted, then percent-encoded; key q with value "a b" gives
            // q=a%20b.
            var query = string.Join("&", WithKey(r.Params).Select(p =>
                Uri.EscapeDataString(VariableManager.Substitute(p.Key)) + "=" + Uri.EscapeDataString(VariableManager.Substitute(p.Value))));
            // The query joins with & when the URL already has a ? and with ? otherwise; with no
            // usable params the URL is left as is.
            if (query.Length > 0) url += (url.Contains("?") ? "&" : "?") + query;

            // A method HttpMethod rejects throws here, and sendButton_Click's catch shows the
            // message as the status.
            var request = new HttpRequestMessage(new HttpMethod(requestApi.Method), url);
            // Only the selected mode supplies content; the other stores are ignored for this send,
            // and none or an unknown mode sends no body.
            request.Content = r.BodyMode switch
            {
                "form-data" => CreateFormData(r.FormData),
                "x-www-form-urlencoded" => new FormUrlEncodedContent(WithKey(r.FormUrlEncoded).Select(p =>
                    new KeyValuePair<string, string>(VariableManager.Substitute(p.Key), VariableManager.Substitute(p.Value)))),
                "raw" => new StringContent(VariableManager.Substitute(r.RawBody)),
                _ => null
            };

            foreach (var header in requestApi.Headers)
            {
                // Each value is substituted; a header the request refuses while there is no
                // content is not sent.
                var value = VariableManager.Substitute(header.Value);
                // A content header such as Content-Type belongs on the content and replaces its
                // default.
                if (!request.Headers.TryAddWithoutValidation(header.Key, value) && request.Content != null)
                {
                    // Removing first replaces the content's own default, e.g. StringContent's
                    // text/plain Content-Type, rather than adding a second value beside it.
                    request.Content.Headers.Remove(header.Key);
                    request.Content.Headers.TryAddWithoutValidation(header.Key, value);
                }
            }
            // Cookies go out as one header: s=v and t=w become "s=v; t=w". Only values are
            // substituted; names go as set.
            if (requestApi.Cookies.Count > 0)
                request.Headers.TryAddWithoutValidation("Cookie",
                    string.Join("; ", requestApi.Cookies.Select(c => c.Key + "=" + VariableManager.Substitute(c.Value))));
            return request;
        }

        /// <summary>Text rows go as string parts; a File row's Value is a path, sent as the file's
        /// bytes under its file name.</summary>
        private static MultipartFormDataContent CreateFormData(List<FormDataItem> items)
        {
            var content = new MultipartFormDataContent();
            // Rows with blank keys are skipped.
            foreach (var item in items.Where(i => !string.IsNullOrWhiteSpace(i.Key)))
            {
                // A File row's path is not substituted, and the whole file is read while the
                // request is built, so a missing path fails the send with that error.
                if (item.Type == "File")
                    content.Add(new ByteArrayContent(File.ReadAllBytes(item.Value)), item.Key, Path.GetFileName(item.Value));
                else
                    content.Add(new StringContent(VariableManager.Substitute(item.Value)), item.Key);
            }
            return content;
        }

        /// <summary>
        /// Keys that are null, empty or only whitespace are dropped.
        /// </summary>
        private static IEnumerable<KeyValueItem> WithKey(IEnumerable<KeyValueItem> items) =>
            items.Where(i => !string.IsNullOrWhiteSpace(i.Key));

        /// <summary>The status line, or an error in its place; a null body clears the response.</summary>
        private void ShowResponse(string? status, string? body)
        {
            statusLabel.Text = status ?? "";
            responseBodyTextBox.Text = body ?? "";
            // Clearing the grid here means every new status also empties the response headers.
            responseHeadersGrid.Rows.Clear();
        }
    }
}
