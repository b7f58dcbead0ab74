// Stand-in for two .NET 9 Windows Forms members that Mono's System.Windows.Forms lacks:
// Application.SetHighDpiMode (ApplicationConfiguration) and Application.SetColorMode (Program).
// Both do nothing here; ThemeManager does the real colouring.
namespace System.Windows.Forms
{
    public enum HighDpiMode { DpiUnaware, SystemAware, PerMonitor, PerMonitorV2, DpiUnawareGdiScaled }

    public enum SystemColorMode { Classic, System, Dark }

    internal static class ApplicationCompat
    {
        extension(Application)
        {
            public static bool SetHighDpiMode(HighDpiMode highDpiMode) => false;

            public static void SetColorMode(SystemColorMode systemColorMode) { }
        }
    }
}
