/*
 * Wraps a loaded module's handle, compared and hashed by its raw value; Program.cs and the tests
 * take that value from the library handle's DangerousGetHandle and cast it here to pass it to
 * GetProcAddress.
 */
namespace Windows.Win32.Foundation;

/// <summary>
/// A handle to a loaded module, as LoadLibrary and GetModuleHandle return it.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{Value}")]
internal readonly struct HINSTANCE : global::System.IEquatable<HINSTANCE>
{
    internal readonly nint Value;

    internal HINSTANCE(nint value)
    {
        Value = value;
    }

    public static implicit operator nint(HINSTANCE value)
    {
        return value.Value;
    }

    public static explicit operator HINSTANCE(nint value)
    {
        return new HINSTANCE(value);
    }

    /// <summary>
    /// Value equality, so two lookups of the same module compare equal.
    /// </summary>
    public static bool operator ==(HINSTANCE left, HINSTANCE right)
    {
        return left.Value == right.Value;
    }

    public static bool operator !=(HINSTANCE left, HINSTANCE right)
    {
        return !(left == right);
    }

    public bool Equals(HINSTANCE other)
    {
        return Value == other.Value;
    }

    public override bool Equals(object obj)
    {
        return obj is HINSTANCE other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }
}
