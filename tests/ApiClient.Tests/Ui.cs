using System.Threading;
using ApiClient;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ApiClient.Tests
{
    /// <summary>
    /// Every window is made and driven on one UI thread with a message loop, because under Mono
    /// WindowsFormsSynchronizationContext posts to the thread that first made a control.
    /// </summary>
    internal static class Ui
    {
        private static readonly Control Dispatcher = StartThread();

        private static Control StartThread()
        {
            Control? control = null;
            using var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                // An error in the message loop fails the run instead of waiting on an error dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return control!;
        }

        public static void Run(Func<Task> body) =>
            ((Task)Dispatcher.Invoke(body)).GetAwaiter().GetResult();

        public static void Run(Action body) => Run(() => { body(); return Task.CompletedTask; });

        /// <summary>Shows the form, runs the body on it and closes it, so ThemeManager lets go of it.</summary>
        public static void WithForm<TForm>(Func<TForm> create, Func<TForm, Task> body) where TForm : Form => Run(async () =>
        {
            var form = create();
            form.Show();
            try { await body(form); }
            finally { form.Close(); }
        });

        public static T Find<T>(Control root, string name) where T : Control =>
            root.Controls.Find(name, true).OfType<T>().Single();

        public static ToolStripMenuItem Item(ToolStrip strip, string name) =>
            strip.Items.Find(name, true).OfType<ToolStripMenuItem>().Single();

        /// <summary>What workspace.json holds, read without replacing WorkspaceManager.Current.</summary>
        public static Workspace Saved() =>
            System.Text.Json.JsonSerializer.Deserialize<Workspace>(File.ReadAllText(WorkspaceManager.FilePath))!;

        /// <summary>A fresh workspace file holding these nodes and no variables.</summary>
        public static Workspace ResetWorkspace(params ApiNode[] nodes)
        {
            File.Delete(WorkspaceManager.FilePath);
            var workspace = WorkspaceManager.Load();
            workspace.Nodes.AddRange(nodes);
            WorkspaceManager.Save();
            return workspace;
        }
    }
}
