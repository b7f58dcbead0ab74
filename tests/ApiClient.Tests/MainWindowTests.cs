/*
 * Drives MainWindow on the shared UI thread: the tree built from the workspace, edits written back
 * to workspace.json, the tree's context menu, JSON import and the theme menu. Each test rebuilds
 * the workspace file with Ui.ResetWorkspace, acts on controls found by name, then rereads the file
 * with Ui.Saved, so the checks cover what was saved as well as the in-memory model.
 */
using System.Text.Json;
using ApiClient.Themes;

namespace ApiClient.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Builds a request node with empty RequestData, so the window has request fields to load
        /// and write into.
        /// </summary>
        private static ApiNode Request(string name) =>
            new() { Name = name, Type = NodeType.Request, Request = new RequestData() };

        /// <summary>
        /// Each node becomes its text followed by its children in parentheses, recursively; a
        /// folder "Folder" holding leaves "Inner" and "Sub" gives "Folder(Inner(),Sub())", and a
        /// leaf gives "Top()".
        /// </summary>
        private static string[] Names(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().Select(n => n.Text + "(" + string.Join(",", Names(n.Nodes)) + ")").ToArray();

        [Fact]
        public void Tree_ShowsSavedFoldersAndRequests()
        {
            Ui.ResetWorkspace(
                new ApiNode { Name = "Folder", Type = NodeType.Folder, Children = { Request("Inner"), new ApiNode { Name = "Sub", Type = NodeType.Folder } } },
                Request("Top"));
            Ui.WithForm(() => new MainWindow(), window =>
            {
                var tree = Ui.Find<TreeView>(window, "treeView");
                Assert.Equal(new[] { "Folder(Inner(),Sub())", "Top()" }, Names(tree.Nodes));
                // The tree node's Tag is expected to be the workspace's own ApiNode instance, not
                // a copy.
                Assert.Same(WorkspaceManager.Current.Nodes[0].Children[0], tree.Nodes[0].Nodes[0].Tag);

                var url = Ui.Find<TextBox>(window, "urlTextBox");
                // Editing the URL of Top and then selecting another node should save Top before
                // the new node loads.
                tree.SelectedNode = tree.Nodes[1];
                url.Text = "http://top";
                tree.SelectedNode = tree.Nodes[0].Nodes[0];          // written back on leaving
                Assert.Equal("http://top", Ui.Saved().Nodes[1].Request!.Url);
                url.Text = "http://inner";                           // written back on close
                return Task.CompletedTask;
            });
            Assert.Equal("http://inner", Ui.Saved().Nodes[0].Children[0].Request!.Url);
        }

        [Fact]
        public void ContextMenu_AddsRenamesAndDeletesNodes()
        {
            Ui.ResetWorkspace(Request("Top"));
            Ui.WithForm(() => new MainWindow(), window =>
            {
                var tree = Ui.Find<TreeView>(window, "treeView");
                var menu = tree.ContextMenuStrip!;
                // A live reference to the workspace's root list, so the later checks see the
                // menu's changes to the model.
                var nodes = WorkspaceManager.Current.Nodes;

                tree.SelectedNode = tree.Nodes[0];
                Ui.Item(menu, "newFolderMenuItem").PerformClick();      // a request is selected: at the root
                Ui.Item(menu, "newRequestMenuItem").PerformClick();     // the new folder is selected: inside it
                Assert.Equal(new[] { "Top()", "New Folder(New Request())" }, Names(tree.Nodes));
                var added = nodes[1].Children.Single();
                // The added node is a request whose RequestData already exists.
                Assert.Equal((NodeType.Request, true), (added.Type, added.Request != null));
                Assert.Same(added, tree.SelectedNode.Tag);

                Rename(tree, tree.Nodes[1], "Renamed");
                // A blank label must be refused, leaving the earlier name in place.
                Rename(tree, tree.Nodes[1], "  ");
                Assert.Equal("Renamed", nodes[1].Name);

                tree.SelectedNode = tree.Nodes[1];
                Ui.Item(menu, "deleteMenuItem").PerformClick();
                Assert.Equal(new[] { "Top()" }, Names(tree.Nodes));
                Assert.Equal(new[] { "Top" }, Ui.Saved().Nodes.Select(n => n.Name));
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Renames as a user would: the menu opens a label editor, the TextBox the TreeView hosts
        /// for it is filled, and EndEdit(false) commits rather than cancels. Whether the label is
        /// accepted or refused, the node text and the saved name, matched by Id, must agree.
        /// </summary>
        private static void Rename(TreeView tree, TreeNode node, string label)
        {
            tree.SelectedNode = node;
            Ui.Item(tree.ContextMenuStrip!, "renameMenuItem").PerformClick();
            tree.Controls.OfType<TextBox>().Single().Text = label;
            node.EndEdit(false);
            Assert.Equal(Ui.Saved().Nodes.Single(n => n.Id == ((ApiNode)node.Tag).Id).Name, node.Text);
        }

        [Fact]
        public void Import_AddsConvertedNodes_MalformedFileChangesNothing()
        {
            Ui.ResetWorkspace(Request("Existing"));
            var good = Path.GetTempFileName();
            // A one-element array: a folder DTO "Imported" with one child request carrying a
            // method, URL, body, script and a header.
            File.WriteAllText(good, JsonSerializer.Serialize(new[]
            {
                new ImportNodeDto
                {
                    Name = "Imported",
                    Children =
                    {
                        new ImportNodeDto
                        {
                            Name = "Login",
                            Request = new ImportRequestDto { Method = "POST", Url = "{{host}}/login", BodyMode = "raw", RawBody = "{}", PostResponseScript = "x()", Headers = { new KeyValueItem { Key = "A", Value = "b" } } }
                        }
                    }
                }
            }));
            var bad = Path.GetTempFileName();
            // Valid JSON, but an object where an array is expected.
            File.WriteAllText(bad, "{\"Name\": \"not an array\"}");

            Ui.WithForm(() => new MainWindow(), window =>
            {
                // The failed import must throw and leave the saved workspace with its single
                // original node.
                Assert.ThrowsAny<JsonException>(() => window.ImportFile(bad));
                Assert.Single(Ui.Saved().Nodes);

                window.ImportFile(good);

                var folder = Ui.Saved().Nodes[1];
                var login = folder.Children.Single();
                // A DTO without Request becomes a folder with a null Request; the child keeps
                // every field and, with no cookies given, gets an empty cookie list.
                Assert.Equal((NodeType.Folder, (RequestData?)null), (folder.Type, folder.Request));
                Assert.Equal((NodeType.Request, "POST", "{{host}}/login", "raw", "{}", "x()", "A=b", 0),
                    (login.Type, login.Request!.Method, login.Request.Url, login.Request.BodyMode, login.Request.RawBody,
                     login.Request.PostResponseScript, login.Request.Headers.Single().Key + "=" + login.Request.Headers.Single().Value, login.Request.Cookies.Count));
                Assert.Equal(new[] { "Existing()", "Imported(Login())" }, Names(Ui.Find<TreeView>(window, "treeView").Nodes));
                return Task.CompletedTask;
            });
        }

        [Fact]
        public void ThemeMenu_SwitchesTheme_AndReloadPicksUpNewFiles()
        {
            Ui.ResetWorkspace();
            // Removing Solar.json lets the test show that Reload picks up a file written while the
            // window is open.
            File.Delete(Path.Combine(ThemeManager.ThemesFolder, "Solar.json"));
            Ui.Run(() => ThemeManager.SetTheme("Dark"));
            Ui.WithForm(() => new MainWindow(), window =>
            {
                var themeMenu = Ui.Item(Ui.Find<MenuStrip>(window, "menuStrip"), "themeMenu");
                // Finds a Theme menu entry by its visible text; Single fails if it is missing or
                // appears twice.
                ToolStripMenuItem Entry(string text) => themeMenu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == text);

                Assert.Equal(Theme.Dark.Surface, ((Control)Ui.Find<TreeView>(window, "treeView").ContextMenuStrip!).BackColor);
                Entry("Light").PerformClick();
                Assert.Equal("Light", ThemeManager.Current.Name);
                Assert.Equal(Theme.Light.Background, window.BackColor);
                Assert.Equal(Theme.Light.Input, Ui.Find<TreeView>(window, "treeView").BackColor);
                Assert.Equal(Theme.Light.Surface, ((Control)Ui.Find<TreeView>(window, "treeView").ContextMenuStrip!).BackColor);
                Assert.True(Entry("Light").Checked);
                Assert.False(Entry("Dark").Checked);

                File.WriteAllText(Path.Combine(ThemeManager.ThemesFolder, "Solar.json"), "{\"Name\": \"Solar\", \"IsDark\": false, \"Background\": \"#102030\"}");
                Entry("Reload themes").PerformClick();
                Entry("Solar").PerformClick();
                // Compared with ToArgb because Color equality also weighs how a colour was made,
                // not only its value.
                Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), window.BackColor.ToArgb());
                return Task.CompletedTask;
            });
            // Puts the shared theme back to Dark for later tests.
            Ui.Run(() => ThemeManager.SetTheme("Dark"));
        }
    }
}
