/*
 * Stores the workspace, a node tree plus variables, as indented JSON in the user's
 * application-data folder. Current loads the workspace on first access and then shares it across
 * the app; calling Load replaces it. An unreadable file is copied to a timestamped .corrupt backup
 * and an empty workspace is used instead, so the next Save overwrites the bad file.
 */
using System.Text.Json;

namespace ApiClient
{
    public class Workspace
    {
        public List<ApiNode> Nodes { get; set; } = new();
        public Dictionary<string, string> Variables { get; set; } = new();
    }

    public static class WorkspaceManager
    {
        public static string FilePath { get; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "ApiClient", "workspace.json");

        private static readonly JsonSerializerOptions JsonOptions = new() { WriteIndented = true };

        private static Workspace? _current;
        public static Workspace Current => _current ??= Load();

        public static Workspace Load()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    var json = File.ReadAllText(FilePath);
                    // A file containing only JSON null deserializes to null and falls through to
                    // an empty workspace without a backup.
                    var ws = JsonSerializer.Deserialize<Workspace>(json, JsonOptions);
                    if (ws != null)
                    {
                        _current = ws;
                        return ws;
                    }
                }
            }
            catch
            {
                try
                {
                    if (File.Exists(FilePath))
                    {
                        // The timestamp is precise to the second, so a second failure within the
                        // same second overwrites the earlier backup.
                        var backupPath = FilePath + $".corrupt-{DateTime.Now:yyyyMMddHHmmss}.bak";
                        File.Copy(FilePath, backupPath, overwrite: true);
                    }
                }
                catch
                {
                }
            }

            // Reached when the file is missing, deserializes to null, or fails to load.
            _current = new Workspace();
            return _current;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            // Reading Current here loads the workspace first if nothing has accessed it yet.
            var json = JsonSerializer.Serialize(Current, JsonOptions);
            var tempPath = FilePath + ".tmp";
            // Writing to a temp file first means a failed write leaves the existing workspace.json
            // untouched.
            File.WriteAllText(tempPath, json);
            File.Copy(tempPath, FilePath, overwrite: true);
            File.Delete(tempPath);
        }
    }
}
