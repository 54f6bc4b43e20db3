namespace Windows.Win32.System.SystemInformation;

/// <summary>
/// Information about the computer: its processor architecture and count, page size and address range.
/// </summary>
internal struct SYSTEM_INFO
{
    internal _Anonymous_e__Union Anonymous;

    internal uint dwPageSize;

    internal unsafe void* lpMinimumApplicationAddress;

    internal unsafe void* lpMaximumApplicationAddress;

    /// <summary>
    /// One bit for each processor that the process may run on.
    /// </summary>
    internal nuint dwActiveProcessorMask;

    internal uint dwNumberOfProcessors;

    internal uint dwProcessorType;

    /// <summary>
    /// The granularity of the starting address at which virtual memory can be allocated.
    /// </summary>
    internal uint dwAllocationGranularity;

    internal ushort wProcessorLevel;

    internal ushort wProcessorRevision;

    /// <summary>
    /// The old OEM identifier, which shares its four bytes with the processor architecture word.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
    internal struct _Anonymous_e__Union
    {
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        internal uint dwOemId;

        /// <summary>
        /// PROCESSOR_ARCHITECTURE_AMD64 (9) or PROCESSOR_ARCHITECTURE_ARM64 (12), among others.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        internal ushort wProcessorArchitecture;

        [global::System.Runtime.InteropServices.FieldOffset(2)]
        internal ushort wReserved;
    }
}
