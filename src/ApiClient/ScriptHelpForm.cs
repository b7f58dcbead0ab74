/*
 * Shows a read-only scripting guide in a rich text box, built by appending styled runs of heading,
 * body and code text. Each run gets its font and theme color at the moment it is appended, so
 * colors are baked into the text. For that reason the whole guide is cleared and rebuilt whenever
 * ThemeManager raises Changed. The constructor subscribes to that static event, and the FormClosed
 * handler unsubscribes and disposes both fonts, so a closed form is no longer called back.
 */
using System.Drawing;
using ApiClient.Themes;

namespace ApiClient
{
    public partial class ScriptHelpForm : Form
    {
        // Made once and disposed on close, so rebuilding the guide makes no new fonts.
        private readonly Font _headingFont;
        private readonly Font _codeFont = new Font("Consolas", 9.5f);

        public ScriptHelpForm()
        {
            InitializeComponent();
            // Bold version of the box's designer font. It can only be built after
            // InitializeComponent has created richTextBox1.
            _headingFont = new Font(richTextBox1.Font, FontStyle.Bold);

            using var ms = new MemoryStream(Properties.Resources.favicon);
            this.Icon = new Icon(ms);
            // Replaces the designer title "Scripting Guide".
            this.Text = "Help";
            ThemeManager.Register(this);
            LoadGuideContent();
            ThemeManager.Changed += OnThemeChanged;
            FormClosed += (_, _) =>
            {
                ThemeManager.Changed -= OnThemeChanged;
                _headingFont.Dispose();
                _codeFont.Dispose();
            };
        }

        private void LoadGuideContent()
        {
            // Clearing first makes a theme change replace the guide instead of appending a second
            // copy.
            richTextBox1.Clear();

            AppendHeading("Scripting Guide");
            AppendBody("Every request has two optional scripts: a Pre-request script that runs before the request is sent, and a Post-response script that runs after the response comes back. Scripts run in a sandboxed JavaScript engine — there is no access to the file system or your machine.\n\n");

            AppendHeading("env — workspace variables");
            AppendCode("env.set(\"token\", \"abc123\");\nvar t = env.get(\"token\");\nif (env.has(\"token\")) { }\nenv.remove(\"token\");\n\n");
            AppendBody("Variables set here are saved immediately and can be used anywhere in the app with {{variableName}} placeholders — in the URL, headers, params, or body.\n\n");

            AppendHeading("request — Pre-request script only");
            AppendCode("request.setUrl(\"https://api.example.com/users\");\nrequest.setMethod(\"POST\");\nrequest.setHeader(\"Authorization\", \"Bearer \" + env.get(\"token\"));\nvar current = request.getHeader(\"Authorization\");\n\nrequest.setCookie(\"session\", env.get(\"sessionId\"));\nvar s = request.getCookie(\"session\");\nrequest.removeCookie(\"tracking\");\n\n");
            AppendBody("Changes made here override the Method / URL fields and add to your Headers grid before the request is sent. {{variables}} in the URL/headers/params are still resolved afterward as usual.\n\nCookies from the Cookies tab are visible to the script, so getCookie can read them and removeCookie can drop one for this request. setCookie with an existing name overrides it. Cookie names are case-sensitive. None of these changes are saved back to the request.\n\n");

            AppendHeading("response — Post-response script only");
            AppendCode("if (response.status == 200) {\n    env.set(\"token\", response.json.accessToken);\n}\nconsole.log(response.statusText);\nconsole.log(response.headers[\"Content-Type\"]);\n\n");
            AppendBody("response.json is the parsed body (or null if it isn't valid JSON). response.body is always the raw response text.\n\n");

            AppendHeading("console — debugging output");
            AppendCode("console.log(\"some value:\", env.get(\"token\"));\nconsole.error(\"something went wrong\");\n\n");
            AppendBody("Anything logged appears in the Console panel on the Scripts tab after you click Send.\n\n");

            AppendHeading("Example: login then use the token");
            AppendCode("// Post-response script on your \"Login\" request:\nif (response.status == 200) {\n    env.set(\"token\", response.json.accessToken);\n    console.log(\"Token saved\");\n}\n\n// Then in any other request's Headers grid:\n// Authorization: Bearer {{token}}\n");
        }

        private void AppendHeading(string text)
        {
            // Putting a zero-length selection at the end makes the SelectionFont and
            // SelectionColor below apply to the text appended next.
            richTextBox1.SelectionStart = richTextBox1.TextLength;
            richTextBox1.SelectionFont = _headingFont;
            // Headings use the theme's accent color, which is the same in both built-in themes.
            richTextBox1.SelectionColor = ThemeManager.Current.Accent;
            richTextBox1.AppendText(text + "\n");
            // Resets the font so later text does not inherit bold; the color is left for the next
            // Append call to set.
            richTextBox1.SelectionFont = richTextBox1.Font;
        }

        private void AppendBody(string text)
        {
            richTextBox1.SelectionStart = richTextBox1.TextLength;
            // The box's own font, set explicitly because the previous run may have been a heading
            // or code run.
            richTextBox1.SelectionFont = richTextBox1.Font;
            richTextBox1.SelectionColor = ThemeManager.Current.Text;
            richTextBox1.AppendText(text);
        }

        private void AppendCode(string text)
        {
            var theme = ThemeManager.Current;
            richTextBox1.SelectionStart = richTextBox1.TextLength;
            richTextBox1.SelectionFont = _codeFont;
            // The code color is chosen by the theme's IsDark flag rather than read from a Theme
            // property: soft green on dark, DarkGreen on light.
            richTextBox1.SelectionColor = theme.IsDark ? Color.FromArgb(140, 200, 140) : Color.DarkGreen;
            richTextBox1.AppendText(text);
        }

        private void OnThemeChanged(Theme theme)
        {
            // The theme argument is not used; the Append methods read ThemeManager.Current
            // themselves.
            LoadGuideContent();
        }
    }
}
