/*
 * Runs window, monitor and cursor calls against a visible 640×480 window that the constructor
 * creates for each test and Dispose destroys. The tests size the window for a client area, swap
 * its style, set its title, read its monitor and check the last Win32 error after refused calls.
 */
using System;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.WindowsAndMessaging;
using static Windows.Win32.UI.WindowsAndMessaging.WINDOW_STYLE;

namespace Win32Interop.Tests;

/// <summary>
/// The window, monitor and cursor jobs through PInvoke, each on a 640×480 window of its own.
/// </summary>
public unsafe class User32Tests : IDisposable
{
    private readonly HWND window;

    public User32Tests()
    {
        fixed (char* title = "Game")
            window = User32.CreateWindowExW(0, null, title, WS_OVERLAPPEDWINDOW | WS_VISIBLE, 100, 100, 640, 480, default, 0, default, null);
        Assert.NotEqual(default, window);
    }

    /// <summary>
    /// The result is not checked, so this also runs after a test has destroyed the window itself.
    /// </summary>
    public void Dispose() => User32.DestroyWindow(window);

    private static WIN32_ERROR LastError() => (WIN32_ERROR)Marshal.GetLastWin32Error();

    [Fact]
    public void AWindowIsSizedForAClientAreaOf800By600()
    {
        // Starts as the wanted client area; AdjustWindowRect grows it outward by the frame and
        // caption, so left and top turn negative.
        var frame = new RECT { right = 800, bottom = 600 };
        Assert.True(PInvoke.AdjustWindowRect(ref frame, WS_OVERLAPPEDWINDOW, false));
        Assert.True(frame.left < 0 && frame.top < 0 && frame.right > 800 && frame.bottom > 600);
        // Width and height come from the grown rectangle: say (-8, -31, 808, 608) gives a window
        // of 816 by 639.
        Assert.True(PInvoke.MoveWindow(window, 50, 40, frame.right - frame.left, frame.bottom - frame.top, true));

        Assert.True(PInvoke.GetWindowRect(window, out var outer));
        Assert.Equal((50, 40, 50 + frame.right - frame.left, 40 + frame.bottom - frame.top), (outer.left, outer.top, outer.right, outer.bottom));
        Assert.True(PInvoke.GetClientRect(window, out var client));
        Assert.Equal((0, 0, 800, 600), (client.left, client.top, client.right, client.bottom));
    }

    [Fact]
    public void SwitchingToABorderlessPopupAndBackChangesTheClientSize()
    {
        var framed = PInvoke.GetWindowLong(window, WINDOW_LONG_PTR_INDEX.GWL_STYLE);
        Assert.Equal((int)(WS_OVERLAPPEDWINDOW | WS_VISIBLE), framed);
        // WS_POPUP sets the top bit, so the style is cast unchecked to a negative int;
        // SetWindowLong returns the style it replaced.
        Assert.Equal(framed, PInvoke.SetWindowLong(window, WINDOW_LONG_PTR_INDEX.GWL_STYLE, unchecked((int)(WS_POPUP | WS_VISIBLE))));
        PInvoke.GetClientRect(window, out var borderless);
        // Without frame or caption the client area fills the whole 640×480 window.
        Assert.Equal((640, 480), (borderless.right, borderless.bottom));

        Assert.Equal(unchecked((int)(WS_POPUP | WS_VISIBLE)), PInvoke.SetWindowLong(window, WINDOW_LONG_PTR_INDEX.GWL_STYLE, framed));
        PInvoke.GetClientRect(window, out var client);
        Assert.True(client.right < 640 && client.bottom < 480);
    }

    [Fact]
    public void WindowCallsRefuseAnUnknownIndexOrWindow()
    {
        // A zero result can also be a real value, so only the last error shows the index was
        // refused.
        Assert.Equal(0, PInvoke.GetWindowLong(window, (WINDOW_LONG_PTR_INDEX)(-99)));
        Assert.Equal(WIN32_ERROR.ERROR_INVALID_INDEX, LastError());

        User32.DestroyWindow(window);
        Assert.False(PInvoke.GetWindowRect(window, out _));
        Assert.Equal(WIN32_ERROR.ERROR_INVALID_WINDOW_HANDLE, LastError());
    }

    [Fact]
    public void SetWindowTextTitlesTheWindow()
    {
        Assert.True(PInvoke.SetWindowText(window, "Level 2"));
        var title = stackalloc char[32];
        Assert.Equal(7, User32.GetWindowTextW(window, title, 32));
        Assert.Equal("Level 2", new string(title));
    }

    [Fact]
    public void TheWindowsMonitorGivesItsAreaAndWorkArea()
    {
        var monitor = PInvoke.MonitorFromWindow(window, MONITOR_FROM_FLAGS.MONITOR_DEFAULTTONULL);
        Assert.NotEqual(default, monitor);
        // cbSize must hold the structure size before the call; the next test shows the call
        // failing when it is left at 0.
        var info = new MONITORINFO { cbSize = (uint)sizeof(MONITORINFO) };
        Assert.True(PInvoke.GetMonitorInfo(monitor, ref info));

        // 1 is MONITORINFOF_PRIMARY; the shorter work area assumes a bar docked along the top or
        // bottom.
        Assert.Equal(1u, info.dwFlags);
        Assert.True(info.rcMonitor.right > info.rcMonitor.left && info.rcMonitor.bottom > info.rcMonitor.top);
        Assert.True(info.rcWork.left >= info.rcMonitor.left && info.rcWork.bottom <= info.rcMonitor.bottom);
        Assert.True(info.rcWork.bottom - info.rcWork.top < info.rcMonitor.bottom - info.rcMonitor.top);
    }

    [Fact]
    public void MonitorCallsRefuseAnUnsetSizeAndAWindowOffTheMonitor()
    {
        var monitor = PInvoke.MonitorFromWindow(window, MONITOR_FROM_FLAGS.MONITOR_DEFAULTTONEAREST);
        var unset = new MONITORINFO();
        Assert.False(PInvoke.GetMonitorInfo(monitor, ref unset));

        PInvoke.MoveWindow(window, -5000, -5000, 640, 480, true);
        Assert.Equal(default, PInvoke.MonitorFromWindow(window, MONITOR_FROM_FLAGS.MONITOR_DEFAULTTONULL));
        // With the window off every monitor, only DEFAULTTOPRIMARY still returns one, which
        // matches the monitor found before the move.
        Assert.Equal(monitor, PInvoke.MonitorFromWindow(window, MONITOR_FROM_FLAGS.MONITOR_DEFAULTTOPRIMARY));
    }

    [Fact]
    public void ShowCursorHidesAndShowsTheCursor()
    {
        // ShowCursor returns the new display count, so hiding from 0 gives -1 and showing brings
        // it back to 0.
        Assert.Equal(-1, PInvoke.ShowCursor(false));
        Assert.Equal(0, PInvoke.ShowCursor(true));
    }
}
