/*
 * Drives the file search, library, system information, last-error and handle-closing calls of
 * PInvoke and checks each result against .NET's own view of the same files, library or machine;
 * failures are checked through the last Win32 error read right after the failing call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Storage.FileSystem;

namespace Win32Interop.Tests;

/// <summary>
/// The Kernel32 jobs through PInvoke, as a caller uses them, on the stand-in in stubs/.
/// </summary>
public class Kernel32Tests
{
    private static WIN32_ERROR LastError() => (WIN32_ERROR)Marshal.GetLastWin32Error();

    /// <summary>
    /// Casts each half to uint before widening so a low half with its top bit set isn't
    /// sign-extended: high 1 and low -1 give 0x1_FFFFFFFF, not -1.
    /// </summary>
    private static long Ticks(global::System.Runtime.InteropServices.ComTypes.FILETIME time) =>
        ((long)(uint)time.dwHighDateTime << 32) | (uint)time.dwLowDateTime;

    [Fact]
    public void FindFileListsTheNamesSizesAndFoldersThatMatchAPattern()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            File.WriteAllText(Path.Combine(folder, "a.txt"), "abc");
            // A length of 2^32 + 7 splits into a high word of 1 and a low word of 7.
            using (var big = File.Create(Path.Combine(folder, "B.TXT")))
                big.SetLength((1L << 32) + 7);
            File.WriteAllText(Path.Combine(folder, "c.log"), "");
            // A matching folder is listed with its directory bit set, while c.log is left out by
            // the pattern.
            Directory.CreateDirectory(Path.Combine(folder, "d.txt"));

            var found = new Dictionary<string, WIN32_FIND_DATAW>();
            using (var search = PInvoke.FindFirstFile(Path.Combine(folder, "*.txt"), out var data))
            {
                Assert.False(search.IsInvalid);
                do
                    found.Add(data.cFileName.ToString(), data);
                while (PInvoke.FindNextFile(search, out data));
                // FindNextFile returns false both at the end and on failure; this error shows the
                // loop stopped because the list ran out.
                Assert.Equal(WIN32_ERROR.ERROR_NO_MORE_FILES, LastError());
            }

            // Ordinal order puts 'B' (0x42) before 'a' (0x61), and the names keep the case they
            // were created with.
            Assert.Equal(["B.TXT", "a.txt", "d.txt"], found.Keys.Order(StringComparer.Ordinal));
            Assert.Equal(3u, found["a.txt"].nFileSizeLow);
            Assert.Equal((1u, 7u), (found["B.TXT"].nFileSizeHigh, found["B.TXT"].nFileSizeLow));
            Assert.Equal(0x10u, found["d.txt"].dwFileAttributes & 0x10);
            Assert.Equal(0u, found["a.txt"].dwFileAttributes & 0x10);
            Assert.Equal(File.GetLastWriteTimeUtc(Path.Combine(folder, "a.txt")).ToFileTimeUtc(), Ticks(found["a.txt"].ftLastWriteTime));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void FindFileReportsNoMatchAndAMissingFolder()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            using (var search = PInvoke.FindFirstFile(Path.Combine(folder, "*.txt"), out _))
            {
                Assert.True(search.IsInvalid);
                // An existing folder with no match reports file not found, a missing folder
                // reports path not found; disposing the invalid handles releases nothing.
                Assert.Equal(WIN32_ERROR.ERROR_FILE_NOT_FOUND, LastError());
            }

            using (var search = PInvoke.FindFirstFile(Path.Combine(folder, "missing", "*"), out _))
            {
                Assert.True(search.IsInvalid);
                Assert.Equal(WIN32_ERROR.ERROR_PATH_NOT_FOUND, LastError());
            }
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public unsafe void LoadLibraryFindsAnExportThatCanBeCalled()
    {
        using var zlib = PInvoke.LoadLibrary("libz.so.1");
        Assert.False(zlib.IsInvalid);
        FARPROC crc32;
        // A u8 literal's bytes are followed by a NUL that its length leaves out, so the pointer is
        // a valid C string without the "\0" that Program.cs appends.
        fixed (byte* name = "crc32"u8)
            crc32 = PInvoke.GetProcAddress((HINSTANCE)zlib.DangerousGetHandle(), name);
        Assert.NotEqual(default, crc32);

        fixed (byte* input = "hello"u8)
            Assert.Equal((nuint)0x3610A686, ((delegate* unmanaged<nuint, byte*, uint, nuint>)(nint)crc32)(0, input, 5));
    }

    [Fact]
    public unsafe void LoadLibraryAndGetProcAddressReportWhatIsMissing()
    {
        using (var missing = PInvoke.LoadLibrary("libmissing-library.so"))
        {
            Assert.True(missing.IsInvalid);
            Assert.Equal(WIN32_ERROR.ERROR_MOD_NOT_FOUND, LastError());
        }

        using var zlib = PInvoke.LoadLibrary("libz.so.1");
        fixed (byte* name = "missing_export"u8)
            Assert.Equal(default, PInvoke.GetProcAddress((HINSTANCE)zlib.DangerousGetHandle(), name));
        Assert.Equal(WIN32_ERROR.ERROR_PROC_NOT_FOUND, LastError());
    }

    [Fact]
    public void GetModuleHandleLeavesTheModuleLoadedWhenItsHandleIsDisposed()
    {
        using var zlib = PInvoke.LoadLibrary("libz.so.1");
        // A second lookup of the loaded module gives the same handle, and disposing it leaves the
        // module still findable below.
        using (var found = PInvoke.GetModuleHandle("libz.so.1"))
            Assert.Equal(zlib.DangerousGetHandle(), found.DangerousGetHandle());

        using var again = PInvoke.GetModuleHandle("libz.so.1");
        Assert.False(again.IsInvalid);
    }

    [Fact]
    public void GetSystemInfoDescribesThisMachine()
    {
        PInvoke.GetSystemInfo(out var info);
        Assert.Equal((uint)Environment.ProcessorCount, info.dwNumberOfProcessors);
        // Each set bit of the active mask is one processor the process may run on, so the count of
        // bits matches the processor count.
        Assert.Equal(Environment.ProcessorCount, BitOperations.PopCount(info.dwActiveProcessorMask));
        Assert.Equal((uint)Environment.SystemPageSize, info.dwPageSize);
        Assert.Equal(0x10000u, info.dwAllocationGranularity);
        Assert.Equal(RuntimeInformation.ProcessArchitecture == Architecture.Arm64 ? 12 : 9, info.Anonymous.wProcessorArchitecture);
    }

    [Fact]
    public void SetLastErrorIsReadBackAsTheLastWin32Error()
    {
        PInvoke.SetLastError(WIN32_ERROR.ERROR_INVALID_INDEX);
        Assert.Equal(WIN32_ERROR.ERROR_INVALID_INDEX, LastError());
    }

    [Fact]
    public void CloseHandleClosesAnOpenFileAndRefusesAnInvalidHandle()
    {
        var path = Path.GetTempFileName();
        try
        {
            using var file = File.OpenHandle(path);
            Assert.True(PInvoke.CloseHandle((HANDLE)file.DangerousGetHandle()));
            // CloseHandle already closed the OS handle, so marking it invalid stops the
            // SafeFileHandle from closing it again on dispose.
            file.SetHandleAsInvalid();

            Assert.False(PInvoke.CloseHandle((HANDLE)(nint)(-1)));
            Assert.Equal(WIN32_ERROR.ERROR_INVALID_HANDLE, LastError());
        }
        finally
        {
            File.Delete(path);
        }
    }
}
