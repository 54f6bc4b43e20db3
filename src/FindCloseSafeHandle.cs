/*
 * Holds a file-search handle that the runtime ends with FindClose. Both -1 and 0 count as invalid,
 * and SafeHandle skips release for an invalid handle, so a failed search is never closed.
 */
namespace Windows.Win32;

#nullable disable

internal class FindCloseSafeHandle : global::System.Runtime.InteropServices.SafeHandle
{
    internal FindCloseSafeHandle()
        : base(INVALID_HANDLE_VALUE, true)
    {
    }

    internal FindCloseSafeHandle(nint preexistingHandle, bool ownsHandle = true)
        : base(INVALID_HANDLE_VALUE, ownsHandle)
    {
        SetHandle(preexistingHandle);
    }

    public override bool IsInvalid => handle.ToInt64() == -1L || handle.ToInt64() == 0L;

    protected override bool ReleaseHandle()
    {
        return PInvoke.FindClose((Windows.Win32.Storage.FileSystem.FindFileHandle)handle);
    }

    private static readonly nint INVALID_HANDLE_VALUE = new global::System.IntPtr(-1);
}
