using Windows.Win32.Foundation;
namespace Windows.Win32.Graphics.Gdi;

/// <summary>
/// Information about a display monitor, filled by GetMonitorInfo.
/// </summary>
internal struct MONITORINFO
{
    /// <summary>
    /// Must be set to the size of this structure before the call.
    /// </summary>
    internal uint cbSize;

    internal RECT rcMonitor;

    /// <summary>
    /// The monitor less the taskbar and docked bars.
    /// </summary>
    internal RECT rcWork;

    /// <summary>
    /// MONITORINFOF_PRIMARY (1) for the primary monitor.
    /// </summary>
    internal uint dwFlags;
}
