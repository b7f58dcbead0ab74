/*
 * Exercises three forms on the shared UI thread: theme switching through ThemeManager, the
 * variables editor writing WorkspaceManager's variables to disk, and the scripting help text.
 */
using ApiClient.Themes;

namespace ApiClient.Tests
{
    public class FormTests
    {
        [Fact]
        public void ThemeManager_SetTheme_SavesAndNotifies_UnknownNameChangesNothing() => Ui.Run(() =>
        {
            // Starting from Dark means Current differs from Light before the handler is attached.
            ThemeManager.SetTheme("Dark");
            var fired = new List<string>();
            Action<Theme> handler = t => fired.Add(t.Name);
            ThemeManager.Changed += handler;
            // Changed is static, so the handler must come off in finally or it would keep
            // collecting into this list during later tests.
            try
            {
                // The lower-case name is expected to resolve to "Light", so the lookup ignores
                // case.
                ThemeManager.SetTheme("light");
                ThemeManager.SetTheme("No Such Theme");
            }
            finally { ThemeManager.Changed -= handler; }

            Assert.Equal("Light", ThemeManager.Current.Name);
            Assert.Equal(new[] { "Light" }, fired);
            // The chosen theme's name is written to theme.txt beside the themes folder, not inside
            // it.
            Assert.Equal("Light", File.ReadAllText(Path.Combine(Path.GetDirectoryName(ThemeManager.ThemesFolder)!, "theme.txt")));
        });

        [Fact]
        public void VariablesForm_SavesRowsAndSkipsBlankKeys()
        {
            Ui.ResetWorkspace();
            WorkspaceManager.Current.Variables["old"] = "1";
            Ui.WithForm(() => new VariablesForm(), form =>
            {
                var grid = Ui.Find<DataGridView>(form, "dataGridView1");
                Assert.Equal("old", grid.Rows[0].Cells[0].Value);
                grid.Rows.Add("token", "abc");
                // A row whose key is only whitespace is expected to be dropped on save.
                grid.Rows.Add(" ", "dropped");
                Ui.Find<Button>(form, "saveButton").PerformClick();
                return Task.CompletedTask;
            });

            var saved = WorkspaceManager.Load().Variables;
            Assert.Equal(new[] { "old=1", "token=abc" }, saved.Select(v => v.Key + "=" + v.Value).OrderBy(s => s));
        }

        [Fact]
        public void ScriptHelpForm_ShowsTheGuide() => Ui.WithForm(() => new ScriptHelpForm(), form =>
        {
            var text = Ui.Find<RichTextBox>(form, "richTextBox1").Text;
            Assert.StartsWith("Scripting Guide", text);
            Assert.Contains("request.removeCookie(\"tracking\");", text);
            return Task.CompletedTask;
        });
    }
}
