/*
 * Wraps an export's address in a type of its own, compared and hashed by the address alone, so
 * default (zero) stands for a failed lookup in Program.cs and the tests.
 */
namespace Windows.Win32.Foundation;

/// <summary>
/// The address of an exported function, as GetProcAddress returns it; convert it to nint to call it.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{Value}")]
internal readonly struct FARPROC : global::System.IEquatable<FARPROC>
{
    internal readonly nint Value;

    internal FARPROC(nint value)
    {
        Value = value;
    }

    /// <summary>
    /// Implicit, so the address can go straight into a cast to an unmanaged function pointer.
    /// </summary>
    public static implicit operator nint(FARPROC value)
    {
        return value.Value;
    }

    public static explicit operator FARPROC(nint value)
    {
        return new FARPROC(value);
    }

    public static bool operator ==(FARPROC left, FARPROC right)
    {
        return left.Value == right.Value;
    }

    public static bool operator !=(FARPROC left, FARPROC right)
    {
        return !(left == right);
    }

    public bool Equals(FARPROC other)
    {
        return Value == other.Value;
    }

    public override bool Equals(object obj)
    {
        return obj is FARPROC other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }
}
