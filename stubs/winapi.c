/* Stand-in for the Windows DLLs dwmapi.dll and uxtheme.dll, which ThemeManager calls when a
   themed window or control gets its handle. X11 under Mono has no DWM and no visual-style engine,
   so both calls do nothing and report success; ThemeManager does the real colouring. Built into
   libdwmapi.so and libuxtheme.so by src/ApiClient/ApiClient.csproj. */

int DwmSetWindowAttribute(void *hwnd, int attr, int *value, int size)
{
    return 0;
}

int SetWindowTheme(void *hwnd, const void *appName, const void *idList)
{
    return 0;
}
