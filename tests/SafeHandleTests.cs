using Windows.Win32;

namespace Win32Interop.Tests;

/// <summary>
/// Which raw values the owning handles count as invalid, and so never release.
/// </summary>
public class SafeHandleTests
{
    [Theory]
    [InlineData(-1, true)]
    [InlineData(0, true)]
    [InlineData(0x1000, false)]
    public void FindCloseSafeHandleRefusesMinusOneAndZero(long value, bool invalid)
    {
        using var handle = new FindCloseSafeHandle((nint)value, ownsHandle: false);
        Assert.Equal(invalid, handle.IsInvalid);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(-1, false)]
    public void FreeLibrarySafeHandleRefusesOnlyZero(long value, bool invalid)
    {
        using var handle = new FreeLibrarySafeHandle((nint)value, ownsHandle: false);
        Assert.Equal(invalid, handle.IsInvalid);
    }
}
