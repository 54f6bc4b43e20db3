namespace Windows.Win32.Foundation;

/// <summary>
/// The Win32 error codes that the calls of this library report through the last error.
/// </summary>
internal enum WIN32_ERROR : uint
{
    ERROR_SUCCESS = 0U,
    ERROR_FILE_NOT_FOUND = 2U,
    ERROR_PATH_NOT_FOUND = 3U,
    ERROR_INVALID_HANDLE = 6U,
    ERROR_NO_MORE_FILES = 18U,
    ERROR_MOD_NOT_FOUND = 126U,
    ERROR_PROC_NOT_FOUND = 127U,
    ERROR_INVALID_WINDOW_HANDLE = 1400U,
    ERROR_INVALID_INDEX = 1413U,
}
