using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Win32Interop.Tests;

/// <summary>
/// The User32 calls with which a game's window library gives the code a window; src/ does not declare them.
/// </summary>
internal static unsafe class User32
{
    [DllImport("User32", SetLastError = true, ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HWND CreateWindowExW(uint dwExStyle, char* lpClassName, char* lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, HWND hWndParent, nint hMenu, HINSTANCE hInstance, void* lpParam);

    [DllImport("User32", SetLastError = true, ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL DestroyWindow(HWND hWnd);

    [DllImport("User32", SetLastError = true, ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern int GetWindowTextW(HWND hWnd, char* lpString, int nMaxCount);
}
