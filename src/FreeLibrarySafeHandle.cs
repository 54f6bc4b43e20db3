/*
 * Holds a module handle that the runtime releases with FreeLibrary when the handle owns it. Only
 * zero counts as invalid, so a failed load, which returns zero, is never freed.
 */
namespace Windows.Win32;

#nullable disable

internal class FreeLibrarySafeHandle : global::System.Runtime.InteropServices.SafeHandle
{
    internal FreeLibrarySafeHandle()
        : base(INVALID_HANDLE_VALUE, true)
    {
    }

    internal FreeLibrarySafeHandle(nint preexistingHandle, bool ownsHandle = true)
        : base(INVALID_HANDLE_VALUE, ownsHandle)
    {
        SetHandle(preexistingHandle);
    }

    public override bool IsInvalid => handle.ToInt64() == 0L;

    protected override bool ReleaseHandle()
    {
        return PInvoke.FreeLibrary((Windows.Win32.Foundation.HINSTANCE)handle);
    }

    private static readonly nint INVALID_HANDLE_VALUE = new global::System.IntPtr(0);
}
