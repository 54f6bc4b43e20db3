/*
 * Checks how the fixed-size name buffers of WIN32_FIND_DATAW convert to and from strings: reading
 * stops at the first NUL, equality also looks past it, and lengths beyond the buffer are refused.
 */
using System;
using Windows.Win32.Storage.FileSystem;

namespace Win32Interop.Tests;

/// <summary>
/// The rules of WIN32_FIND_DATAW's fixed name buffers, which need no Windows.
/// </summary>
public class FindDataNameTests
{
    [Fact]
    public void FileNameStopsAtTheFirstNulAndEqualsOnlyWithZerosAfterIt()
    {
        WIN32_FIND_DATAW data = default;
        data.cFileName = "report.txt";
        Assert.Equal("report.txt", data.cFileName.ToString());
        Assert.True(data.cFileName.Equals("report.txt"));
        Assert.False(data.cFileName.Equals("report"));

        // Index 6 is the dot of "report.txt", so the name now reads "report", but "txt" stays
        // behind the NUL and makes Equals fail.
        data.cFileName[6] = '\0';
        Assert.Equal("report", data.cFileName.ToString());
        Assert.False(data.cFileName.Equals("report"));
        // Asking for 10 chars reads on past the NUL.
        Assert.Equal("report\0txt", data.cFileName.ToString(10));
    }

    [Fact]
    public void FileNameRefusesALengthOutOfRange()
    {
        WIN32_FIND_DATAW.__char_260 name = "report.txt";
        Assert.Throws<ArgumentOutOfRangeException>(() => name.ToString(-1));
        Assert.Throws<ArgumentOutOfRangeException>(() => name.ToString(261));
    }

    [Fact]
    public void NamesLongerThanTheirBufferAreRefused()
    {
        // 261 and 15 are each one past the 260- and 14-char capacities.
        Assert.Throws<ArgumentException>(() => { WIN32_FIND_DATAW.__char_260 name = new string('a', 261); });
        Assert.Throws<ArgumentException>(() => { WIN32_FIND_DATAW.__char_14 name = new string('a', 15); });
    }
}
