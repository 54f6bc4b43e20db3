namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
/// Window styles, combined as flags.
/// </summary>
[global::System.Flags]
internal enum WINDOW_STYLE : uint
{
    WS_OVERLAPPED = 0x00000000,
    WS_POPUP = 0x80000000,
    WS_VISIBLE = 0x10000000,

    /// <summary>
    /// A title bar; it includes WS_BORDER and WS_DLGFRAME.
    /// </summary>
    WS_CAPTION = 0x00C00000,
    WS_BORDER = 0x00800000,
    WS_DLGFRAME = 0x00400000,
    WS_SYSMENU = 0x00080000,
    WS_THICKFRAME = 0x00040000,
    WS_MINIMIZEBOX = 0x00020000,
    WS_MAXIMIZEBOX = 0x00010000,

    /// <summary>
    /// An overlapped window with caption, system menu, sizing frame and both boxes.
    /// </summary>
    WS_OVERLAPPEDWINDOW = 0x00CF0000,
}
