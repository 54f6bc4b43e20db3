/*
 * Wraps a window handle, compared and hashed by its raw value, so default (zero) marks a window
 * that could not be created and two handles to one window compare equal.
 */
namespace Windows.Win32.Foundation;

/// <summary>
/// A handle to a window.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{Value}")]
internal readonly struct HWND : global::System.IEquatable<HWND>
{
    internal readonly nint Value;

    internal HWND(nint value)
    {
        Value = value;
    }

    public static implicit operator nint(HWND value)
    {
        return value.Value;
    }

    /// <summary>
    /// Explicit, so an arbitrary number never turns into a window handle by accident.
    /// </summary>
    public static explicit operator HWND(nint value)
    {
        return new HWND(value);
    }

    public static bool operator ==(HWND left, HWND right)
    {
        return left.Value == right.Value;
    }

    public static bool operator !=(HWND left, HWND right)
    {
        return !(left == right);
    }

    public bool Equals(HWND other)
    {
        return Value == other.Value;
    }

    public override bool Equals(object obj)
    {
        return obj is HWND other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }
}
