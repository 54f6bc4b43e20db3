// Lists the files of a folder that match a pattern, with their sizes, prints this machine's
// processor count and page size, and looks up an export of a library, all through PInvoke.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Windows.Win32;
using Windows.Win32.Foundation;

if (args.Length != 4)
{
    Console.Error.WriteLine("usage: Example FOLDER PATTERN LIBRARY EXPORT");
    return 2;
}

using (var search = PInvoke.FindFirstFile(Path.Combine(args[0], args[1]), out var data))
{
    if (search.IsInvalid)
        Console.WriteLine($"no match: error {Marshal.GetLastWin32Error()}");
    else
    {
        do
        {
            // 0x10 is FILE_ATTRIBUTE_DIRECTORY.
            var size = (data.dwFileAttributes & 0x10) != 0 ? "<DIR>" : (((ulong)data.nFileSizeHigh << 32) | data.nFileSizeLow).ToString();
            Console.WriteLine($"{size,15}  {data.cFileName}");
        }
        while (PInvoke.FindNextFile(search, out data));
    }
}

PInvoke.GetSystemInfo(out var info);
Console.WriteLine($"processors: {info.dwNumberOfProcessors}, page size: {info.dwPageSize}");

using var module = PInvoke.LoadLibrary(args[2]);
if (module.IsInvalid)
{
    Console.WriteLine($"{args[2]}: not loaded, error {Marshal.GetLastWin32Error()}");
    return 1;
}

FARPROC proc;
unsafe
{
    fixed (byte* name = Encoding.ASCII.GetBytes(args[3] + "\0"))
        proc = PInvoke.GetProcAddress((HINSTANCE)module.DangerousGetHandle(), name);
}

Console.WriteLine(proc == default ? $"{args[3]}: not found, error {Marshal.GetLastWin32Error()}" : $"{args[3]}: at 0x{(nint)proc:X}");
return proc == default ? 1 : 0;
