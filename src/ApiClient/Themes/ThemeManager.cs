using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ApiClient.Themes;

/// <summary>
/// Holds the current theme, loads custom themes from JSON and applies them
/// to forms at runtime (WinForms has no built-in theme engine).
/// </summary>
public static class ThemeManager
{
    // DWMWA_USE_IMMERSIVE_DARK_MODE = 20
    [DllImport("dwmapi.dll")]
    private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int value, int size);

    // uxtheme.dll — lets native scrollbar/combobox chrome render dark.
    [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
    private static extern int SetWindowTheme(IntPtr hWnd, string appName, string? idList);

    /// <summary>
    /// Keyed case-insensitively, so a saved name or a custom theme differing only in case resolves
    /// to the same entry, and a later duplicate replaces an earlier one.
    /// </summary>
    private static readonly Dictionary<string, Theme> themes = new(StringComparer.OrdinalIgnoreCase);
    private static readonly JsonSerializerOptions json = new()
    {
        WriteIndented = true,
        Converters = { new ColorJsonConverter() }
    };

    /// <summary>Fires whenever the active theme changes.</summary>
    public static event Action<Theme>? Changed;

    /// <summary>
    /// The static constructor runs on first use of ThemeManager, so the themes folder is created
    /// and scanned before any form is themed.
    /// </summary>
    static ThemeManager()
    {
        // LoadAll always adds Dark and Light, so the "Dark" lookups below cannot miss.
        LoadAll();
        try
        {
            // With no saved setting, or a name no longer loaded, the built-in Dark theme is used.
            string savedTheme = File.Exists(SettingFile) ? File.ReadAllText(SettingFile).Trim() : "Dark";
            Current = themes.TryGetValue(savedTheme, out var t) ? t : themes["Dark"];
        }
        catch
        {
            Current = themes["Dark"];
        }
        // Menus and toolstrips use this renderer, not Apply, so it has to be set here as well as
        // in SetTheme.
        ToolStripManager.Renderer = new ThemeRenderer(Current);
    }

    /// <summary>
    /// This initializer runs before the static constructor body, so Current is never null, even
    /// while LoadAll runs.
    /// </summary>
    public static Theme Current { get; private set; } = Theme.Dark;

    public static string ThemesFolder => Path.Combine(AppDir, "themes");

    /// <summary>File where the last-selected theme name is persisted.</summary>
    private static string SettingFile => Path.Combine(AppDir, "theme.txt");

    /// <summary>
    /// The file is per user under roaming AppData, so each Windows user keeps their own theme
    /// choice and custom themes.
    /// </summary>
    private static readonly string AppDir =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ApiClient");

    /// <summary>Themes available for selection.</summary>
    public static IEnumerable<Theme> Available => themes.Values;

    /// <summary>Make a theme active by name (built-in or custom).</summary>
    public static void SetTheme(string name)
    {
        // An unknown name is ignored: the theme stays the same and Changed does not fire.
        if (!themes.TryGetValue(name, out var t)) return;
        Current = t;
        // Rebuild the menu/toolstrip renderer against the new theme.
        ToolStripManager.Renderer = new ThemeRenderer(t);
        // Persist the last-viewed theme so it survives a restart.
        try
        {
            Directory.CreateDirectory(AppDir);
            // Only the name is stored; a custom theme whose file is later removed falls back to
            // Dark at startup.
            File.WriteAllText(SettingFile, t.Name);
        }
        catch { /* settings persistence is best-effort */ }
        // Changed fires after the setting is saved, even if saving failed.
        Changed?.Invoke(t);
    }

    /// <summary>Re-scan the themes folder and reapply (e.g. after editing a JSON file).</summary>
    public static void Reload()
    {
        // The name is read before LoadAll clears the dictionary, so the choice survives a rescan.
        string? wanted = Current.Name;
        LoadAll();
        // SetTheme always runs, so registered forms repaint with the new theme objects even when
        // the name is unchanged.
        SetTheme(themes.ContainsKey(wanted) ? wanted : "Dark");
    }

    /// <summary>Track a form so it re-skins automatically when the theme changes.</summary>
    public static void Register(Form form)
    {
        // Each form gets its own handler so it can be removed on close; without that, the static
        // event would keep closed forms alive and try to repaint them.
        Action<Theme> handler = _ => Apply(form);
        Changed += handler;
        form.FormClosed += (_, _) => Changed -= handler;
        Apply(form);
    }

    /// <summary>Recolour a form, its menu strip and every child control.</summary>
    public static void Apply(Form form)
    {
        var t = Current;
        form.SuspendLayout();
        ApplyControl(form, t);
        SetTitleBar(form);
        form.ResumeLayout(performLayout: true);
        form.Invalidate(invalidateChildren: true);
    }

    /// <summary>Recolour a single detached control (e.g. a context menu) right now.</summary>
    public static void ApplyTo(Control control) => ApplyControl(control, Current);

    // ---------------- loading ----------------

    private static void LoadAll()
    {
        themes.Clear();
        // Built-ins go in first, so a custom JSON theme named "Dark" or "Light" replaces them.
        Add(Theme.Dark);
        Add(Theme.Light);
        try
        {
            if (!Directory.Exists(ThemesFolder))
            {
                Directory.CreateDirectory(ThemesFolder);
                // seed an example file the user can copy
                var sample = Theme.Dark;
                // Assumes Theme.Dark gives a new instance each time; otherwise renaming would
                // change the built-in.
                sample.Name = "My Theme";
                File.WriteAllText(Path.Combine(ThemesFolder, "MyTheme.json"),
                    JsonSerializer.Serialize(sample, json));
            }
            // Files load in the order GetFiles returns them, so if two files share a Name, the
            // later one wins.
            foreach (string file in Directory.GetFiles(ThemesFolder, "*.json"))
            {
                try
                {
                    var t = JsonSerializer.Deserialize<Theme>(File.ReadAllText(file), json);
                    // A theme without a Name cannot be a dictionary key or saved setting, so it is
                    // skipped.
                    if (t is not null && !string.IsNullOrWhiteSpace(t.Name)) Add(t);
                }
                catch { /* skip malformed theme */ }
            }
        }
        catch { /* theme folder unreadable: just use built-ins */ }
    }

    private static void Add(Theme t) => themes[t.Name] = t;

    // ---------------- applying ----------------

    private static void ApplyControl(Control c, Theme t)
    {
        // ForeColor is set on every control before the type switch, so each case sets only the
        // background.
        c.ForeColor = t.Text;

        switch (c)
        {
            case Form:
                c.BackColor = t.Background;
                break;
            case MenuStrip:
                c.BackColor = t.Surface;
                break;
            case SplitContainer sc:
                sc.BackColor = t.Border;            // splitter bar colour
                sc.Panel1.BackColor = t.Surface;
                sc.Panel2.BackColor = t.Surface;
                break;
            case DataGridView g:
                StyleGrid(g, t);
                SetNativeTheme(g);
                // Return, not break: the recursion below is skipped for grids.
                return; // grid children (cells) are handled by grid styling
            case TextBox tb:
                tb.BackColor = t.Input;
                tb.BorderStyle = BorderStyle.FixedSingle;
                SetNativeTheme(tb);
                break;
            case TreeView tv:
                tv.BackColor = t.Input;
                tv.BorderStyle = BorderStyle.None;
                tv.LineColor = t.Border;
                SetNativeTheme(tv);
                break;
            case ComboBox cb:
                cb.BackColor = t.Input;
                cb.FlatStyle = FlatStyle.Flat;
                SetNativeTheme(cb);
                break;
            case Button b:
                // Flat look + themed border/hover colours so light themes don't
                // keep the OS chrome's black border.
                b.FlatStyle = FlatStyle.Flat;
                b.BackColor = t.Input;
                b.FlatAppearance.BorderColor = t.Border;
                b.FlatAppearance.MouseOverBackColor = t.Hover;
                b.FlatAppearance.MouseDownBackColor = t.Accent;
                break;
            // The tab control draws itself from the theme, so it needs a repaint after the colour
            // change.
            case ThemedTabControl tc:
                tc.BackColor = t.Background;
                tc.Invalidate();
                break;
            default:
                c.BackColor = t.Surface;
                break;
        }

        foreach (Control child in c.Controls) ApplyControl(child, t);
    }

    private static void StyleGrid(DataGridView g, Theme t)
    {
        // Without this, header styles are drawn with system visual styles and the header colours
        // below do not show.
        g.EnableHeadersVisualStyles = false;
        g.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        g.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        g.CellBorderStyle = DataGridViewCellBorderStyle.Single;
        g.BorderStyle = BorderStyle.None;
        g.BackgroundColor = t.Background;
        g.GridColor = t.Border;

        g.DefaultCellStyle.BackColor = t.Input;
        g.DefaultCellStyle.ForeColor = t.Text;
        g.DefaultCellStyle.SelectionBackColor = t.Accent;
        g.DefaultCellStyle.SelectionForeColor = t.AccentText;

        foreach (var s in new[] { g.ColumnHeadersDefaultCellStyle, g.RowHeadersDefaultCellStyle })
        {
            s.BackColor = t.HeaderBack;
            s.ForeColor = t.Text;
            // The selection colours match the normal ones, so headers do not light up when a row
            // or column is selected.
            s.SelectionBackColor = t.HeaderBack;
            s.SelectionForeColor = t.Text;
        }

        foreach (DataGridViewColumn col in g.Columns)
            if (col is DataGridViewComboBoxColumn cbc) cbc.FlatStyle = FlatStyle.Flat;

        g.Invalidate();
    }

    // ---------------- native theme ----------------

    /// <summary>Defers SetWindowTheme until the control's handle exists
    /// (theming a control whose handle isn't created yet is a silent no-op).</summary>
    private static void SetNativeTheme(Control c)
    {
        if (c.IsHandleCreated) ApplyNativeTheme(c);
        else
        {
            // Removing first keeps repeated Apply calls from adding the handler twice.
            c.HandleCreated -= OnControlHandleCreated;
            c.HandleCreated += OnControlHandleCreated;
        }
    }

    /// <summary>
    /// The handler reads Current when the handle is made, so it uses the theme active then, not the
    /// one from registration.
    /// </summary>
    private static void OnControlHandleCreated(object? s, EventArgs e) => ApplyNativeTheme((Control)s!);

    private static void ApplyNativeTheme(Control c)
    {
        bool dark = Current.IsDark;
        // CFD theme renders a ComboBox's dropdown-button area; Explorer
        // theme handles scrollbars/combobox chrome elsewhere.
        string themeName = c is ComboBox
            ? (dark ? "DarkMode_CFD" : "CFD")
            : (dark ? "DarkMode_Explorer" : "Explorer");
        SetWindowTheme(c.Handle, themeName, null);
    }

    private static void SetTitleBar(Form form)
    {
        if (form.IsHandleCreated) ApplyTitleBar(form);
        else
        {
            form.HandleCreated -= OnFormHandleCreated;
            form.HandleCreated += OnFormHandleCreated;
        }
    }

    /// <summary>Handle is ready — safe to paint the title bar.</summary>
    private static void OnFormHandleCreated(object? sender, EventArgs e) =>
        ApplyTitleBar((Form)sender!);

    private static void ApplyTitleBar(Form form)
    {
        int useDark = Current.IsDark ? 1 : 0;
        // Attribute 20 is DWMWA_USE_IMMERSIVE_DARK_MODE; a value of 1 asks for a dark title bar.
        // The return code is not checked.
        DwmSetWindowAttribute(form.Handle, 20, ref useDark, sizeof(int));
    }

    // ---------------- tiny helpers ----------------

    /// <summary>
    /// Renderer for menus and toolstrips: text, disabled text, borders,
    /// separators, highlight and arrows all driven by the theme instead of
    /// system colours (fixes dark-on-dark sub-menus and unreadable border lines).
    /// </summary>
    private sealed class ThemeRenderer : ToolStripProfessionalRenderer
    {
        private readonly Theme t;
        public ThemeRenderer(Theme t) : base(new ThemeColorTable(t))
        {
            this.t = t;
            // Square corners, so the themed border lines meet cleanly.
            RoundedEdges = false;
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // Disabled items use MutedText so they look different from enabled ones on any
            // background.
            e.TextColor = e.Item.Enabled ? t.Text : t.MutedText;
            base.OnRenderItemText(e);
        }

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            e.ArrowColor = t.Text;
            base.OnRenderArrow(e);
        }
    }

    /// <summary>Professional colour table driven by the theme (no system colours).</summary>
    private sealed class ThemeColorTable : ProfessionalColorTable
    {
        private readonly Theme t;
        /// <summary>
        /// Without UseSystemColors = false the base table can use system colours in place of the
        /// overrides.
        /// </summary>
        public ThemeColorTable(Theme t) { this.t = t; UseSystemColors = false; }

        public override Color ToolStripDropDownBackground => t.Surface;
        public override Color MenuBorder => t.Border;
        public override Color MenuItemBorder => t.Border;
        public override Color MenuItemSelected => t.Hover;
        public override Color MenuItemSelectedGradientBegin => t.Hover;
        public override Color MenuItemSelectedGradientEnd => t.Hover;
        public override Color MenuItemPressedGradientBegin => t.Hover;
        public override Color MenuItemPressedGradientMiddle => t.Hover;
        public override Color MenuItemPressedGradientEnd => t.Hover;
        public override Color MenuStripGradientBegin => t.Surface;
        public override Color MenuStripGradientEnd => t.Surface;
        public override Color ImageMarginGradientBegin => t.Surface;
        public override Color ImageMarginGradientMiddle => t.Surface;
        public override Color ImageMarginGradientEnd => t.Surface;
        public override Color SeparatorDark => t.Border;
        public override Color SeparatorLight => t.Border;
    }

    private sealed class ColorJsonConverter : JsonConverter<Color>
    {
        public override Color Read(ref Utf8JsonReader r, Type type, JsonSerializerOptions o) =>
            ColorTranslator.FromHtml(r.GetString()!);
        public override void Write(Utf8JsonWriter w, Color c, JsonSerializerOptions o) =>
            w.WriteStringValue($"#{c.R:X2}{c.G:X2}{c.B:X2}");
    }
}
