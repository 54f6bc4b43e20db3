namespace Windows.Win32.Foundation;

/// <summary>
/// A rectangle by the coordinates of its upper-left and lower-right corners.
/// </summary>
internal struct RECT
{
    internal int left;

    internal int top;

    /// <summary>
    /// The x-coordinate just past the right edge, so the width is right - left.
    /// </summary>
    internal int right;

    /// <summary>
    /// The y-coordinate just past the bottom edge, so the height is bottom - top.
    /// </summary>
    internal int bottom;
}
