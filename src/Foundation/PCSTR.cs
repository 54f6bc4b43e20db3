namespace Windows.Win32.Foundation;

/// <summary>
/// A pointer to a constant, null-terminated string of 8-bit ANSI characters.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{(nint)Value}")]
internal readonly unsafe struct PCSTR
{
    internal readonly byte* Value;

    internal PCSTR(byte* value)
    {
        Value = value;
    }

    public static implicit operator PCSTR(byte* value)
    {
        return new PCSTR(value);
    }
}
