using System;
using Windows.Win32.Foundation;
namespace Windows.Win32.Storage.FileSystem;

/// <summary>
/// <para>Contains information about the file that is found by the <c>FindFirstFile</c>, <c>FindFirstFileEx</c>, or <c>FindNextFile</c> function. </para>
/// </summary>
internal struct WIN32_FIND_DATAW
{
    /// <summary>
    /// <para>The file attributes of a file.</para>
    /// </summary>
    internal uint dwFileAttributes;

    /// <summary>
    /// <para>A <c>FILETIME</c> structure that specifies when a file or directory is created. If the underlying file system does not support creation time, this member is zero.</para>
    /// </summary>
    internal global::System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;

    /// <summary>
    /// <para>For a file, the structure specifies when the file was last read from, written to, or for executable files, run. For a directory, the structure specifies when the directory is created. If the underlying file system does not support last access time, this member is zero. </para>
    /// <para>On the FAT file system, the specified date for both files and directories is correct, but the time of day is always set to midnight.</para>
    /// </summary>
    internal global::System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;

    /// <summary>
    /// <para>For a file, the structure specifies when the file was last written to, truncated, or overwritten, for example, when <c>WriteFile</c> is used on the file. The date and time are not updated when file attributes or security descriptors are changed. For a directory, the structure specifies when the directory is created. If the underlying file system does not support last write time, this member is zero.</para>
    /// </summary>
    internal global::System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;

    /// <summary>
    /// <para>The high-order <c>DWORD</c> value of the file size, in bytes. This value is zero unless the file size is over MAXDWORD. The size of the file is equal to (nFileSizeHigh * (MAXDWORD+1)) + nFileSizeLow. </para>
    /// </summary>
    internal uint nFileSizeHigh;

    /// <summary>
    /// <para>The low-order <c>DWORD</c> value of the file size, in bytes.</para>
    /// </summary>
    internal uint nFileSizeLow;

    /// <summary>
    /// <para>If the <c>dwFileAttributes</c> member includes the FILE_ATTRIBUTE_REPARSE_POINT attribute, <c>dwReserved0</c> specifies the reparse point tag. Otherwise, this value is undefined and should not be used. </para>
    /// <para>For more information see <c>Reparse Point Tags</c>.</para>
    /// </summary>
    internal uint dwReserved0;

    /// <summary>
    /// <para>Reserved for future use.</para>
    /// </summary>
    internal uint dwReserved1;

    /// <summary>
    /// <para>The name of the file.</para>
    /// </summary>
    internal WIN32_FIND_DATAW.__char_260 cFileName;

    /// <summary>
    /// <para>An alternative name for the file.</para>
    /// <para>This name is in 8.3 (8-character file name + 3-character extension) format, in uppercase letters.</para>
    /// <para>If the file system on which the file (or directory) is stored is NTFS, and that file system is configured to not generate 8.3 filenames, the member value will be empty.</para>
    /// </summary>
    internal WIN32_FIND_DATAW.__char_14 cAlternateFileName;

    /// <summary>
    /// Sequential layout with 260 chars in a row makes this the same size and shape as the native
    /// fixed-length cFileName array.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode)]
    internal struct __char_260
    {
        internal char _0;
        internal char _1;
        internal char _2;
        internal char _3;
        internal char _4;
        internal char _5;
        internal char _6;
        internal char _7;
        internal char _8;
        internal char _9;
        internal char _10;
        internal char _11;
        internal char _12;
        internal char _13;
        internal char _14;
        internal char _15;
        internal char _16;
        internal char _17;
        internal char _18;
        internal char _19;
        internal char _20;
        internal char _21;
        internal char _22;
        internal char _23;
        internal char _24;
        internal char _25;
        internal char _26;
        internal char _27;
        internal char _28;
        internal char _29;
        internal char _30;
        internal char _31;
        internal char _32;
        internal char _33;
        internal char _34;
        internal char _35;
        internal char _36;
        internal char _37;
        internal char _38;
        internal char _39;
        internal char _40;
        internal char _41;
        internal char _42;
        internal char _43;
        internal char _44;
        internal char _45;
        internal char _46;
        internal char _47;
        internal char _48;
        internal char _49;
        internal char _50;
        internal char _51;
        internal char _52;
        internal char _53;
        internal char _54;
        internal char _55;
        internal char _56;
        internal char _57;
        internal char _58;
        internal char _59;
        internal char _60;
        internal char _61;
        internal char _62;
        internal char _63;
        internal char _64;
        internal char _65;
        internal char _66;
        internal char _67;
        internal char _68;
        internal char _69;
        internal char _70;
        internal char _71;
        internal char _72;
        internal char _73;
        internal char _74;
        internal char _75;
        internal char _76;
        internal char _77;
        internal char _78;
        internal char _79;
        internal char _80;
        internal char _81;
        internal char _82;
        internal char _83;
        internal char _84;
        internal char _85;
        internal char _86;
        internal char _87;
        internal char _88;
        internal char _89;
        internal char _90;
        internal char _91;
        internal char _92;
        internal char _93;
        internal char _94;
        internal char _95;
        internal char _96;
        internal char _97;
        internal char _98;
        internal char _99;
        internal char _100;
        internal char _101;
        internal char _102;
        internal char _103;
        internal char _104;
        internal char _105;
        internal char _106;
        internal char _107;
        internal char _108;
        internal char _109;
        internal char _110;
        internal char _111;
        internal char _112;
        internal char _113;
        internal char _114;
        internal char _115;
        internal char _116;
        internal char _117;
        internal char _118;
        internal char _119;
        internal char _120;
        internal char _121;
        internal char _122;
        internal char _123;
        internal char _124;
        internal char _125;
        internal char _126;
        internal char _127;
        internal char _128;
        internal char _129;
        internal char _130;
        internal char _131;
        internal char _132;
        internal char _133;
        internal char _134;
        internal char _135;
        internal char _136;
        internal char _137;
        internal char _138;
        internal char _139;
        internal char _140;
        internal char _141;
        internal char _142;
        internal char _143;
        internal char _144;
        internal char _145;
        internal char _146;
        internal char _147;
        internal char _148;
        internal char _149;
        internal char _150;
        internal char _151;
        internal char _152;
        internal char _153;
        internal char _154;
        internal char _155;
        internal char _156;
        internal char _157;
        internal char _158;
        internal char _159;
        internal char _160;
        internal char _161;
        internal char _162;
        internal char _163;
        internal char _164;
        internal char _165;
        internal char _166;
        internal char _167;
        internal char _168;
        internal char _169;
        internal char _170;
        internal char _171;
        internal char _172;
        internal char _173;
        internal char _174;
        internal char _175;
        internal char _176;
        internal char _177;
        internal char _178;
        internal char _179;
        internal char _180;
        internal char _181;
        internal char _182;
        internal char _183;
        internal char _184;
        internal char _185;
        internal char _186;
        internal char _187;
        internal char _188;
        internal char _189;
        internal char _190;
        internal char _191;
        internal char _192;
        internal char _193;
        internal char _194;
        internal char _195;
        internal char _196;
        internal char _197;
        internal char _198;
        internal char _199;
        internal char _200;
        internal char _201;
        internal char _202;
        internal char _203;
        internal char _204;
        internal char _205;
        internal char _206;
        internal char _207;
        internal char _208;
        internal char _209;
        internal char _210;
        internal char _211;
        internal char _212;
        internal char _213;
        internal char _214;
        internal char _215;
        internal char _216;
        internal char _217;
        internal char _218;
        internal char _219;
        internal char _220;
        internal char _221;
        internal char _222;
        internal char _223;
        internal char _224;
        internal char _225;
        internal char _226;
        internal char _227;
        internal char _228;
        internal char _229;
        internal char _230;
        internal char _231;
        internal char _232;
        internal char _233;
        internal char _234;
        internal char _235;
        internal char _236;
        internal char _237;
        internal char _238;
        internal char _239;
        internal char _240;
        internal char _241;
        internal char _242;
        internal char _243;
        internal char _244;
        internal char _245;
        internal char _246;
        internal char _247;
        internal char _248;
        internal char _249;
        internal char _250;
        internal char _251;
        internal char _252;
        internal char _253;
        internal char _254;
        internal char _255;
        internal char _256;
        internal char _257;
        internal char _258;
        internal char _259;

        /// <summary>
        /// The count of the declared char fields; AsSpan and all the bounds checks depend on it.
        /// </summary>
        internal readonly int Length => 260;

        internal ref char this[int index]
        {
            // Returns a reference into the struct itself, so writes through the indexer change the
            // buffer, and an index outside 0 to 259 throws.
            get => ref AsSpan()[index];
        }

        /// <summary>
        /// The span is valid only while this struct stays at the same place, so it must not outlive
        /// a local copy or a moved value.
        /// </summary>
        internal global::System.Span<char> AsSpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref this._0, 260);

        internal readonly void CopyTo(global::System.Span<char> target, int length = 260)
        {
            // Only the upper bound is checked; a target shorter than length throws in the copy
            // loop partway through the copy.
            if (length > 260)
            {
                throw new global::System.ArgumentOutOfRangeException(nameof(length));
            }

            unsafe
            {
                fixed (char* pThis = &this._0)
                {
                    for (var i = 0; i < length; i++)
                    {
                        target[i] = pThis[i];
                    }
                }
            }
        }

        internal readonly char[] ToArray(int length = 260)
        {
            if (length > 260)
            {
                throw new global::System.ArgumentOutOfRangeException(nameof(length));
            }

            var array = new char[length];
            CopyTo(array, length);
            return array;
        }

        /// <summary>
        /// Matches when the buffer begins with value and every remaining char is zero; for example
        /// "ab" matches 'a','b' followed by 258 zeros.
        /// </summary>
        internal readonly bool Equals(global::System.ReadOnlySpan<char> value)
        {
            unsafe
            {
                fixed (char* pThis = &this._0)
                {
                    // A value longer than 260 chars is compared only on its first 260, so it can
                    // still count as equal.
                    var valueLength = global::System.Math.Min(value.Length, 260);
                    for (var i = 0; i < valueLength; i++)
                    {
                        if (pThis[i] != value[i])
                        {
                            return false;
                        }
                    }

                    // Trailing chars must be zero, so a buffer holding "abc" does not equal "ab".
                    for (var i = valueLength; i < 260; i++)
                    {
                        if (pThis[i] != '\0')
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A null string becomes an empty span, so it equals only a buffer that is all zeros.
        /// </summary>
        internal readonly bool Equals(string value) => this.Equals(value.AsSpan());

        internal readonly string ToString(int length)
        {
            // Checks both bounds because the pointer read below would otherwise run past the end
            // of the buffer.
            if (length is < 0 || length > this.Length)
            {
                throw new global::System.ArgumentOutOfRangeException(nameof(length), length, "Length must be between 0 and the fixed array length.");
            }

            unsafe
            {
                fixed (char* pStr = &this._0)
                    return new string(pStr, 0, length);
            }
        }

        public override readonly string ToString()
        {
            global::System.Span<char> span = this.AsSpan();
            // The string stops at the first null; for example 'a','b','\0','x' gives "ab".
            var length = span.IndexOf('\0');
            if (length == -1)
            {
                // If there is no null terminator, use the full length.
                length = span.Length;
            }

            return this.ToString(length);
        }

        /// <summary>
        /// <para>Creates a new instance of <see cref="__char_260" /> from the specified string.</para>
        /// </summary>
        /// <param name="value">The string.</param>
        public static implicit operator __char_260(string value)
        {
            return value.AsSpan();
        }

        /// <summary>
        /// <para>Creates a new instance of <see cref="__char_260" /> from the specified span.</para>
        /// </summary>
        /// <param name="value">The span.</param>
        public static implicit operator __char_260(global::System.ReadOnlySpan<char> value)
        {
            // Starting from default makes every unused char zero, which is the terminator that
            // ToString and Equals look for.
            __char_260 buffer = default;
            value.CopyTo(buffer.AsSpan());
            return buffer;
        }
    }

    /// <summary>
    /// Sequential layout holding 14 chars, the same shape as the native cAlternateFileName field.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode)]
    internal struct __char_14
    {
        internal char _0;
        internal char _1;
        internal char _2;
        internal char _3;
        internal char _4;
        internal char _5;
        internal char _6;
        internal char _7;
        internal char _8;
        internal char _9;
        internal char _10;
        internal char _11;
        internal char _12;
        internal char _13;

        internal readonly int Length => 14;

        internal ref char this[int index]
        {
            get => ref AsSpan()[index];
        }

        internal global::System.Span<char> AsSpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref this._0, 14);

        internal readonly void CopyTo(global::System.Span<char> target, int length = 14)
        {
            if (length > 14)
            {
                throw new global::System.ArgumentOutOfRangeException(nameof(length));
            }

            unsafe
            {
                fixed (char* pThis = &this._0)
                {
                    for (var i = 0; i < length; i++)
                    {
                        target[i] = pThis[i];
                    }
                }
            }
        }

        internal readonly char[] ToArray(int length = 14)
        {
            if (length > 14)
            {
                throw new global::System.ArgumentOutOfRangeException(nameof(length));
            }

            var array = new char[length];
            CopyTo(array, length);
            return array;
        }

        internal readonly bool Equals(global::System.ReadOnlySpan<char> value)
        {
            unsafe
            {
                fixed (char* pThis = &this._0)
                {
                    // A value longer than 14 chars is compared only on its first 14, so it can
                    // still count as equal.
                    var valueLength = global::System.Math.Min(value.Length, 14);
                    for (var i = 0; i < valueLength; i++)
                    {
                        if (pThis[i] != value[i])
                        {
                            return false;
                        }
                    }

                    for (var i = valueLength; i < 14; i++)
                    {
                        if (pThis[i] != '\0')
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        internal readonly bool Equals(string value) => this.Equals(value.AsSpan());

        internal readonly string ToString(int length)
        {
            if (length is < 0 || length > this.Length)
            {
                throw new global::System.ArgumentOutOfRangeException(nameof(length), length, "Length must be between 0 and the fixed array length.");
            }

            unsafe
            {
                fixed (char* pStr = &this._0)
                    return new string(pStr, 0, length);
            }
        }

        public override readonly string ToString()
        {
            global::System.Span<char> span = this.AsSpan();
            // The string stops at the first null; if there is none, all 14 chars are used.
            var length = span.IndexOf('\0');
            if (length == -1)
            {
                // If there is no null terminator, use the full length.
                length = span.Length;
            }

            return this.ToString(length);
        }

        /// <summary>
        /// <para>Creates a new instance of <see cref="__char_14" /> from the specified string.</para>
        /// </summary>
        /// <param name="value">The string.</param>
        public static implicit operator __char_14(string value)
        {
            return value.AsSpan();
        }

        /// <summary>
        /// <para>Creates a new instance of <see cref="__char_14" /> from the specified span.</para>
        /// </summary>
        /// <param name="value">The span.</param>
        public static implicit operator __char_14(global::System.ReadOnlySpan<char> value)
        {
            // Starting from default pads unused chars with zeros; input of more than 14 chars
            // throws in CopyTo.
            __char_14 buffer = default;
            value.CopyTo(buffer.AsSpan());
            return buffer;
        }
    }
}
