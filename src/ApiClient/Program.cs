/*
 * Defines the import shapes and the entry point. ImportNodeDto mirrors ApiNode without Id or Type,
 * and ImportRequestDto mirrors RequestData without Cookies. Main runs Velopack's startup handling,
 * applies WinForms defaults and dark color mode, then runs MainWindow.
 */
namespace ApiClient
{
    public class ImportNodeDto
    {
        public string Name { get; set; } = "New Item";
        public ImportRequestDto? Request { get; set; }
        public List<ImportNodeDto> Children { get; set; } = new();
    }

    public class ImportRequestDto
    {
        public string Method { get; set; } = "GET";
        public string Url { get; set; } = "";
        public List<KeyValueItem> Headers { get; set; } = new();
        public List<KeyValueItem> Params { get; set; } = new();
        public string BodyMode { get; set; } = "none";
        public List<FormDataItem> FormData { get; set; } = new();
        public List<KeyValueItem> FormUrlEncoded { get; set; } = new();
        public string RawBody { get; set; } = "";
        public string PreRequestScript { get; set; } = "";
        public string PostResponseScript { get; set; } = "";
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Runs first so Velopack's install and update hooks can act before any window is
            // created.
            Velopack.VelopackApp.Build().Run();
            ApplicationConfiguration.Initialize();
            // Color mode must be set before any form is created, so it comes before MainWindow is
            // constructed.
            Application.SetColorMode(SystemColorMode.Dark);
            Application.Run(new MainWindow());
        }
    }
}
