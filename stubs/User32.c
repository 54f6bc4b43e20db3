/*
 * A stand-in for the Windows host's User32.dll, so that the library's window, monitor and cursor
 * calls run on Linux. It is not a window system and draws nothing: it holds its windows in memory
 * (position, size, style, extended style, title) and has one primary monitor of 1920x1080 whose
 * work area, less a 40-pixel taskbar at the bottom, is 1920x1040. Frames are sized as at 96 DPI:
 * 8 pixels a side for WS_THICKFRAME, else 3 for WS_DLGFRAME, else 1 for WS_BORDER, with 23 more
 * on top for WS_CAPTION and 20 for a menu bar. A Win32 error code is left in errno, which .NET
 * reports as the last error of an import with SetLastError. The README's command builds it into
 * stubs/bin/libUser32.so beside libKernel32.so.
 */
#include <errno.h>
#include <stdint.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef uint16_t WCHAR;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { DWORD cbSize; RECT rcMonitor, rcWork; DWORD dwFlags; } MONITORINFO;

#define ERROR_INVALID_WINDOW_HANDLE 1400
#define ERROR_INVALID_INDEX 1413
#define GWL_EXSTYLE (-20)
#define GWL_STYLE (-16)
#define WS_CAPTION 0x00C00000u
#define WS_BORDER 0x00800000u
#define WS_DLGFRAME 0x00400000u
#define WS_THICKFRAME 0x00040000u
#define MONITOR_DEFAULTTONULL 0
#define MONITORINFOF_PRIMARY 1
#define MAX_WINDOWS 64
#define MAX_TITLE 256

typedef struct {
    int used;
    RECT rect;
    DWORD style, exStyle;
    WCHAR title[MAX_TITLE];
} WINDOW;

static WINDOW windows[MAX_WINDOWS];
static MONITORINFO monitor = { sizeof(MONITORINFO), { 0, 0, 1920, 1080 }, { 0, 0, 1920, 1040 }, MONITORINFOF_PRIMARY };
static int cursorCount;

/* The window that a handle names (its slot, from 1), or NULL with ERROR_INVALID_WINDOW_HANDLE. */
static WINDOW *find(void *hWnd)
{
    uintptr_t slot = (uintptr_t)hWnd - 1;
    if (slot < MAX_WINDOWS && windows[slot].used)
        return &windows[slot];
    errno = ERROR_INVALID_WINDOW_HANDLE;
    return 0;
}

/* Grows the rectangle by the frame that the style asks for, and a menu bar if bMenu is set. */
static void frame(RECT *r, DWORD style, BOOL bMenu)
{
    int edge = (style & WS_THICKFRAME) ? 8 : (style & WS_DLGFRAME) ? 3 : (style & WS_BORDER) ? 1 : 0;
    r->left -= edge;
    r->right += edge;
    r->bottom += edge;
    r->top -= edge + ((style & WS_CAPTION) == WS_CAPTION ? 23 : 0) + (bMenu ? 20 : 0);
}

/* The style value that a GetWindowLong index names, or NULL with ERROR_INVALID_INDEX. */
static DWORD *field(WINDOW *w, int nIndex)
{
    if (nIndex == GWL_STYLE)
        return &w->style;
    if (nIndex == GWL_EXSTYLE)
        return &w->exStyle;
    errno = ERROR_INVALID_INDEX;
    return 0;
}

BOOL SetWindowTextW(void *hWnd, const WCHAR *lpString)
{
    WINDOW *w = find(hWnd);
    int n = 0;
    if (!w)
        return 0;
    for (; lpString && lpString[n] && n < MAX_TITLE - 1; n++)
        w->title[n] = lpString[n];
    w->title[n] = 0;
    return 1;
}

int GetWindowTextW(void *hWnd, WCHAR *lpString, int nMaxCount)
{
    WINDOW *w = find(hWnd);
    int n = 0;
    if (!w || nMaxCount <= 0)
        return 0;
    for (; w->title[n] && n < nMaxCount - 1; n++)
        lpString[n] = w->title[n];
    lpString[n] = 0;
    return n;
}

void *CreateWindowExW(DWORD dwExStyle, const WCHAR *lpClassName, const WCHAR *lpWindowName, DWORD dwStyle,
    int X, int Y, int nWidth, int nHeight, void *hWndParent, void *hMenu, void *hInstance, void *lpParam)
{
    for (uintptr_t slot = 0; slot < MAX_WINDOWS; slot++)
        if (!windows[slot].used) {
            windows[slot] = (WINDOW){ 1, { X, Y, X + nWidth, Y + nHeight }, dwStyle, dwExStyle, { 0 } };
            SetWindowTextW((void *)(slot + 1), lpWindowName);
            return (void *)(slot + 1);
        }
    return 0;
}

BOOL DestroyWindow(void *hWnd)
{
    WINDOW *w = find(hWnd);
    if (!w)
        return 0;
    w->used = 0;
    return 1;
}

BOOL GetWindowRect(void *hWnd, RECT *lpRect)
{
    WINDOW *w = find(hWnd);
    if (!w)
        return 0;
    *lpRect = w->rect;
    return 1;
}

/* The window's size less the frame that its style has now. */
BOOL GetClientRect(void *hWnd, RECT *lpRect)
{
    WINDOW *w = find(hWnd);
    RECT f = { 0, 0, 0, 0 };
    int width, height;
    if (!w)
        return 0;
    frame(&f, w->style, 0);
    width = (w->rect.right - w->rect.left) - (f.right - f.left);
    height = (w->rect.bottom - w->rect.top) - (f.bottom - f.top);
    *lpRect = (RECT){ 0, 0, width > 0 ? width : 0, height > 0 ? height : 0 };
    return 1;
}

BOOL MoveWindow(void *hWnd, int X, int Y, int nWidth, int nHeight, BOOL bRepaint)
{
    WINDOW *w = find(hWnd);
    if (!w)
        return 0;
    w->rect = (RECT){ X, Y, X + nWidth, Y + nHeight };
    return 1;
}

BOOL AdjustWindowRect(RECT *lpRect, DWORD dwStyle, BOOL bMenu)
{
    frame(lpRect, dwStyle, bMenu);
    return 1;
}

int GetWindowLongW(void *hWnd, int nIndex)
{
    WINDOW *w = find(hWnd);
    DWORD *value = w ? field(w, nIndex) : 0;
    return value ? (int)*value : 0;
}

/* Returns the value before the change. */
int SetWindowLongW(void *hWnd, int nIndex, int dwNewLong)
{
    WINDOW *w = find(hWnd);
    DWORD *value = w ? field(w, nIndex) : 0;
    int before;
    if (!value)
        return 0;
    before = (int)*value;
    *value = (DWORD)dwNewLong;
    return before;
}

/* The monitor if the window touches it; else NULL for MONITOR_DEFAULTTONULL, the monitor otherwise. */
void *MonitorFromWindow(void *hwnd, DWORD dwFlags)
{
    WINDOW *w = find(hwnd);
    RECT m = monitor.rcMonitor;
    if (!w)
        return 0;
    if (w->rect.left < m.right && w->rect.right > m.left && w->rect.top < m.bottom && w->rect.bottom > m.top)
        return &monitor;
    return dwFlags == MONITOR_DEFAULTTONULL ? 0 : &monitor;
}

BOOL GetMonitorInfoW(void *hMonitor, MONITORINFO *lpmi)
{
    if (hMonitor != &monitor || lpmi->cbSize != sizeof(MONITORINFO))
        return 0;
    *lpmi = monitor;
    return 1;
}

/* Moves the display counter, which starts at 0, and returns its new value. */
int ShowCursor(BOOL bShow)
{
    return cursorCount += bShow ? 1 : -1;
}
