namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
/// The window values that GetWindowLong and SetWindowLong read and write.
/// </summary>
internal enum WINDOW_LONG_PTR_INDEX
{
    GWL_EXSTYLE = -20,
    GWL_STYLE = -16,
}
