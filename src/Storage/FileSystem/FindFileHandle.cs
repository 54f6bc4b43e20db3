/*
 * Gives a raw search handle its own type: it converts implicitly to nint but needs an explicit
 * cast back, and it compares and hashes by its underlying value.
 */
using Windows.Win32.Foundation;
namespace Windows.Win32.Storage.FileSystem;

[global::System.Diagnostics.DebuggerDisplay("{Value}")]
internal readonly struct FindFileHandle : global::System.IEquatable<FindFileHandle>
{
    internal readonly nint Value;

    internal FindFileHandle(nint value)
    {
        Value = value;
    }

    /// <summary>
    /// Only zero counts as null here. The -1 that a failed FindFirstFile returns is not null, so
    /// FindCloseSafeHandle.IsInvalid is the check that covers both values.
    /// </summary>
    internal bool IsNull => Value == default;

    public static implicit operator nint(FindFileHandle value)
    {
        return value.Value;
    }

    public static explicit operator FindFileHandle(nint value)
    {
        return new FindFileHandle(value);
    }

    public static bool operator ==(FindFileHandle left, FindFileHandle right)
    {
        return left.Value == right.Value;
    }

    public static bool operator !=(FindFileHandle left, FindFileHandle right)
    {
        return !(left == right);
    }

    public bool Equals(FindFileHandle other)
    {
        return Value == other.Value;
    }

    public override bool Equals(object obj)
    {
        return obj is FindFileHandle other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }
}
