/*
 * Wraps a kernel object handle as a distinct type that compares and hashes by its raw value, so it
 * can't be passed where a window or module handle is expected.
 */
namespace Windows.Win32.Foundation;

/// <summary>
/// A handle to a kernel object, such as an open file or a search.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{Value}")]
internal readonly struct HANDLE : global::System.IEquatable<HANDLE>
{
    internal readonly nint Value;

    internal HANDLE(nint value)
    {
        Value = value;
    }

    public static implicit operator nint(HANDLE value)
    {
        return value.Value;
    }

    /// <summary>
    /// Explicit, so a raw number becomes a HANDLE only on purpose; the tests build one this way
    /// from a SafeHandle's value and from -1.
    /// </summary>
    public static explicit operator HANDLE(nint value)
    {
        return new HANDLE(value);
    }

    public static bool operator ==(HANDLE left, HANDLE right)
    {
        return left.Value == right.Value;
    }

    public static bool operator !=(HANDLE left, HANDLE right)
    {
        return !(left == right);
    }

    public bool Equals(HANDLE other)
    {
        return Value == other.Value;
    }

    public override bool Equals(object obj)
    {
        return obj is HANDLE other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }
}
