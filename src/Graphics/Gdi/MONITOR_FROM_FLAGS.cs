namespace Windows.Win32.Graphics.Gdi;

/// <summary>
/// What MonitorFromWindow returns for a window that is on no monitor.
/// </summary>
internal enum MONITOR_FROM_FLAGS : uint
{
    MONITOR_DEFAULTTONULL = 0U,
    MONITOR_DEFAULTTOPRIMARY = 1U,
    MONITOR_DEFAULTTONEAREST = 2U,
}
