namespace Windows.Win32.Foundation;

/// <summary>
/// The Win32 BOOL: a 4-byte integer in which any nonzero value is true.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{Value}")]
internal readonly struct BOOL
{
    internal readonly int Value;

    internal BOOL(bool value)
    {
        Value = value ? 1 : 0;
    }

    public static implicit operator bool(BOOL value)
    {
        return value.Value != 0;
    }

    public static implicit operator BOOL(bool value)
    {
        return new BOOL(value);
    }
}
