namespace Windows.Win32.Foundation;

/// <summary>
/// A pointer to a constant, null-terminated string of 16-bit Unicode characters.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{(nint)Value}")]
internal readonly unsafe struct PCWSTR
{
    internal readonly char* Value;

    internal PCWSTR(char* value)
    {
        Value = value;
    }

    public static implicit operator PCWSTR(char* value)
    {
        return new PCWSTR(value);
    }
}
