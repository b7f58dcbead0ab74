/*
 * Replaces {{name}} placeholders, where name uses word characters only, with variables from the
 * current workspace. Unknown names stay as written: "{{host}}/{{x}}" with host=api gives
 * "api/{{x}}". Null input becomes an empty string.
 */
using System.Text.RegularExpressions;

namespace ApiClient
{
    public static class VariableManager
    {
        public static Dictionary<string, string> Variables => WorkspaceManager.Current.Variables;

        private static readonly Regex Placeholder = new Regex(@"\{\{(\w+)\}\}", RegexOptions.Compiled);

        public static string Substitute(string input)
        {
            if (string.IsNullOrEmpty(input)) return input ?? string.Empty;
            return Placeholder.Replace(input, m =>
                Variables.TryGetValue(m.Groups[1].Value, out var val) ? val : m.Value);
        }
    }
}
