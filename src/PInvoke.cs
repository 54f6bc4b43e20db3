/*
 * Declares Kernel32 and User32 entry points and adds managed overloads that pin strings, out
 * structs and ref structs with fixed, then pass their addresses to the pointer-taking imports.
 * LoadLibrary, GetModuleHandle and FindFirstFile wrap their raw results in FreeLibrarySafeHandle
 * or FindCloseSafeHandle. The ReleaseHandle of each wrapper calls the FreeLibrary or FindClose
 * import declared here. FindNextFile goes the other way: it unwraps a SafeHandle and holds a
 * reference on it for the length of the native call. Imports marked SetLastError = true let
 * callers read the failure code through Marshal after the call returns.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.Storage.FileSystem;
using Windows.Win32.System.SystemInformation;
using Windows.Win32.UI.WindowsAndMessaging;
namespace Windows.Win32;

#nullable disable

/// <summary>
/// The Windows API methods.
/// </summary>
internal static class PInvoke
{
    /// <summary>
    /// Because SetLastError = true, the marshaller records the thread's last error after this call
    /// returns, so Marshal.GetLastWin32Error then reports dwErrCode; callers can use it to clear
    /// the error to zero before a call whose zero result is ambiguous.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("Kernel32", SetLastError = true, ExactSpelling = true, EntryPoint = "SetLastError")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static extern void SetLastError(WIN32_ERROR dwErrCode);

    /// <summary>
    /// No error is recorded here; the native call only fills the struct the pointer refers to.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("Kernel32", ExactSpelling = true, EntryPoint = "GetSystemInfo")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern unsafe void GetSystemInfo(SYSTEM_INFO* lpSystemInfo);

    /// <summary>
    /// FreeLibrarySafeHandle.ReleaseHandle calls this, and its BOOL result becomes the release
    /// result.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("Kernel32", SetLastError = true, ExactSpelling = true, EntryPoint = "FreeLibrary")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static extern BOOL FreeLibrary(HINSTANCE hLibModule);

    /// <summary>
    /// ExactSpelling binds to the W entry directly, so the string is passed as UTF-16; a failed
    /// load returns a zero handle.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("Kernel32", SetLastError = true, ExactSpelling = true, EntryPoint = "LoadLibraryW")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static extern HINSTANCE LoadLibrary(PCWSTR lpLibFileName);

    /// <summary>
    /// The procedure name is a PCSTR, so it must be an ANSI byte string rather than a UTF-16 one.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("Kernel32", SetLastError = true, ExactSpelling = true, EntryPoint = "GetProcAddress")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static extern FARPROC GetProcAddress(HINSTANCE hModule, PCSTR lpProcName);

    /// <summary>
    /// On failure this returns a zero handle, and the last error is recorded.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("Kernel32", SetLastError = true, ExactSpelling = true, EntryPoint = "GetModuleHandleW")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static extern HINSTANCE GetModuleHandle(PCWSTR lpModuleName);

    /// <summary>
    /// FindCloseSafeHandle.ReleaseHandle calls this with the handle it owns.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("Kernel32", SetLastError = true, ExactSpelling = true, EntryPoint = "FindClose")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static extern BOOL FindClose(FindFileHandle hFindFile);

    /// <summary>
    /// On failure this returns -1 rather than zero, which is why FindCloseSafeHandle treats -1 as
    /// invalid.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("Kernel32", SetLastError = true, ExactSpelling = true, EntryPoint = "FindFirstFileW")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static extern unsafe FindFileHandle FindFirstFile(PCWSTR lpFileName, WIN32_FIND_DATAW* lpFindFileData);

    [global::System.Runtime.InteropServices.DllImport("Kernel32", SetLastError = true, ExactSpelling = true, EntryPoint = "CloseHandle")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern BOOL CloseHandle(HANDLE hObject);

    /// <summary>
    /// This takes a plain HANDLE, so the SafeHandle overload below converts the wrapped value
    /// before calling it.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("Kernel32", SetLastError = true, ExactSpelling = true, EntryPoint = "FindNextFileW")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static extern unsafe BOOL FindNextFile(HANDLE hFindFile, WIN32_FIND_DATAW* lpFindFileData);

    /// <summary>
    /// This gives the whole window's bounds in screen coordinates, while GetClientRect below gives
    /// the client area with its top-left at 0,0.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("User32", SetLastError = true, ExactSpelling = true, EntryPoint = "GetWindowRect")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern unsafe BOOL GetWindowRect(HWND hWnd, RECT* lpRect);

    [global::System.Runtime.InteropServices.DllImport("User32", SetLastError = true, ExactSpelling = true, EntryPoint = "GetClientRect")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern unsafe BOOL GetClientRect(HWND hWnd, RECT* lpRect);

    /// <summary>
    /// This returns the previous 32-bit value, and a result of zero can mean failure or a previous
    /// value of zero; clearing the error with SetLastError first lets a caller tell the two apart.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("User32", SetLastError = true, ExactSpelling = true, EntryPoint = "SetWindowLongW")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern int SetWindowLong(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex, int dwNewLong);

    [global::System.Runtime.InteropServices.DllImport("User32", SetLastError = true, ExactSpelling = true, EntryPoint = "GetWindowLongW")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern int GetWindowLong(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex);

    /// <summary>
    /// Grows a client rectangle in place to the window rectangle for the given style and menu flag.
    /// For a bordered style, a client rect of 0,0,800,600 comes back with left and top below zero
    /// and right and bottom above 800 and 600, so the width to pass to MoveWindow is right minus
    /// left.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("User32", SetLastError = true, ExactSpelling = true, EntryPoint = "AdjustWindowRect")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern unsafe BOOL AdjustWindowRect(RECT* lpRect, WINDOW_STYLE dwStyle, BOOL bMenu);

    /// <summary>
    /// X and Y place the window's top-left corner, and nWidth and nHeight are the full outer window
    /// size, not the client size.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("User32", SetLastError = true, ExactSpelling = true, EntryPoint = "MoveWindow")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern BOOL MoveWindow(HWND hWnd, int X, int Y, int nWidth, int nHeight, BOOL bRepaint);

    [global::System.Runtime.InteropServices.DllImport("User32", SetLastError = true, ExactSpelling = true, EntryPoint = "SetWindowTextW")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern BOOL SetWindowText(HWND hWnd, PCWSTR lpString);

    /// <summary>
    /// No last error is recorded; MONITORINFO.cbSize must hold the struct size before the call,
    /// which is why the managed overload takes the struct by ref.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("User32", ExactSpelling = true, EntryPoint = "GetMonitorInfoW")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern unsafe BOOL GetMonitorInfo(HMONITOR hMonitor, MONITORINFO* lpmi);

    /// <summary>
    /// The flags choose what is returned when the window lies on no monitor.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("User32", ExactSpelling = true, EntryPoint = "MonitorFromWindow")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern HMONITOR MonitorFromWindow(HWND hwnd, MONITOR_FROM_FLAGS dwFlags);

    /// <summary>
    /// This changes a display counter and returns its new value, and the cursor is shown only while
    /// that counter is zero or more, so repeated calls have to be balanced.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("User32", ExactSpelling = true, EntryPoint = "ShowCursor")]
    [global::System.Runtime.InteropServices.DefaultDllImportSearchPaths(global::System.Runtime.InteropServices.DllImportSearchPath.System32)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static extern int ShowCursor(BOOL bShow);

    /// <summary>
    /// This lets a caller receive the struct directly instead of managing a pointer.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static unsafe void GetSystemInfo(out SYSTEM_INFO lpSystemInfo)
    {
        // The out variable may live inside a heap object, so it is pinned while the native code
        // writes into it.
        fixed (SYSTEM_INFO* pLpSystemInfo = &lpSystemInfo)
            GetSystemInfo(pLpSystemInfo);
    }

    /// <summary>
    /// The handle it returns owns the module, so disposing it calls FreeLibrary once; a failed load
    /// yields zero, which is invalid, so nothing is freed.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe FreeLibrarySafeHandle LoadLibrary(string lpLibFileName)
    {
        // Pinning a string yields a pointer to its null-terminated UTF-16 characters, and a null
        // string yields a null pointer.
        fixed (char* pLpLibFileName = lpLibFileName)
        {
            return new FreeLibrarySafeHandle(LoadLibrary(pLpLibFileName), true);
        }
    }

    /// <summary>
    /// The returned handle does not own the module, since GetModuleHandle adds no load reference,
    /// so releasing it never calls FreeLibrary.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe FreeLibrarySafeHandle GetModuleHandle(string lpModuleName)
    {
        // A null name becomes a null pointer, and GetModuleHandle treats that as the executable
        // module of the calling process.
        fixed (char* pLpModuleName = lpModuleName)
        {
            return new FreeLibrarySafeHandle(GetModuleHandle(pLpModuleName), false);
        }
    }

    /// <summary>
    /// The handle it returns owns the search, and disposing it ends the search with FindClose. If
    /// the search fails, the -1 result is invalid, so it is never closed, but the error must be
    /// read before anything else resets it.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe FindCloseSafeHandle FindFirstFile(string lpFileName, out WIN32_FIND_DATAW lpFindFileData)
    {
        // The output struct and the pattern string both stay pinned for the whole native call.
        fixed (WIN32_FIND_DATAW* pLpFindFileData = &lpFindFileData)
        {
            fixed (char* pLpFileName = lpFileName)
                return new FindCloseSafeHandle(FindFirstFile(pLpFileName, pLpFindFileData), true);
        }
    }

    /// <summary>
    /// Holding a reference on the SafeHandle stops another thread from releasing it and letting the
    /// value be reused while the native call is still running.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL FindNextFile(global::System.Runtime.InteropServices.SafeHandle hFindFile, out WIN32_FIND_DATAW lpFindFileData)
    {
        // DangerousAddRef sets this flag only once the reference has actually been taken; if it
        // throws because the handle is already closed, the flag stays false, and the finally block
        // does not release.
        var hFindFileAddRefed = false;
        try
        {
            fixed (WIN32_FIND_DATAW* pLpFindFileData = &lpFindFileData)
            {
                HANDLE hFindFile_local;
                // A null SafeHandle is passed as a zero HANDLE, so the native call fails and
                // returns false instead of the method throwing.
                if (hFindFile != null)
                {
                    hFindFile.DangerousAddRef(ref hFindFileAddRefed);
                    // The raw value stays valid only while the reference taken above is held.
                    hFindFile_local = (HANDLE)hFindFile.DangerousGetHandle();
                }
                else
                {
                    hFindFile_local = default(HANDLE);
                }

                // The return happens inside the try block, so the finally block drops the
                // reference only after the native call has finished.
                return FindNextFile(
                    hFindFile_local,
                    pLpFindFileData);
            }
        }
        finally
        {
            // Release only when AddRef succeeded, so every release is matched by a reference that
            // was taken.
            if (hFindFileAddRefed)
                hFindFile.DangerousRelease();
        }
    }

    /// <summary>
    /// The result is in screen coordinates and covers the window frame as well as the client area.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static unsafe BOOL GetWindowRect(HWND hWnd, out RECT lpRect)
    {
        fixed (RECT* pLpRect = &lpRect)
            return GetWindowRect(hWnd, pLpRect);
    }

    /// <summary>
    /// Left and top always come back as zero, so right and bottom give the client width and height.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static unsafe BOOL GetClientRect(HWND hWnd, out RECT lpRect)
    {
        fixed (RECT* pLpRect = &lpRect)
            return GetClientRect(hWnd, pLpRect);
    }

    /// <summary>
    /// The struct is passed by ref because the native call reads the client rectangle from it and
    /// writes the adjusted window rectangle back into the same storage.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static unsafe BOOL AdjustWindowRect(ref RECT lpRect, WINDOW_STYLE dwStyle, BOOL bMenu)
    {
        fixed (RECT* pLpRect = &lpRect)
            return AdjustWindowRect(pLpRect, dwStyle, bMenu);
    }

    /// <summary>
    /// The string is pinned and passed as a null-terminated UTF-16 pointer, and a null string
    /// becomes a null pointer.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static unsafe BOOL SetWindowText(HWND hWnd, string lpString)
    {
        fixed (char* pLpString = lpString)
            return SetWindowText(hWnd, pLpString);
    }

    /// <summary>
    /// The caller must set cbSize before calling; the native call reads it and then fills the
    /// remaining fields in the same pinned storage.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static unsafe BOOL GetMonitorInfo(HMONITOR hMonitor, ref MONITORINFO lpmi)
    {
        fixed (MONITORINFO* pLpmi = &lpmi)
            return GetMonitorInfo(hMonitor, pLpmi);
    }
}
