namespace Windows.Win32.Graphics.Gdi
{
    /// <summary>
    /// <para>A handle to a display monitor. </para>
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{Value}")]
    internal readonly struct HMONITOR : global::System.IEquatable<HMONITOR>
    {
        /// <summary>
        /// A handle to a display monitor. 
        /// </summary>
        internal readonly nint Value;

        /// <summary>
        /// <para>A handle to a display monitor. </para>
        /// </summary>
        /// <param name="value"><para>A handle to a display monitor. </para></param>
        internal HMONITOR(nint value)
        {
            // Stores the raw value as given and checks nothing, so a zero handle can also be
            // wrapped.
            Value = value;
        }

        /// <summary>
        /// <para>Gets the value of the <see cref="HMONITOR" /> instance.</para>
        /// </summary>
        /// <param name="value">The struct to retrieve the value from.</param>
        public static implicit operator nint(HMONITOR value)
        {
            // The implicit conversion to nint never fails, while the explicit conversion back
            // makes creating a handle from a raw number a visible step.
            return value.Value;
        }

        /// <summary>
        /// <para>Creates an instance of the <see cref="HMONITOR" /> struct from the given value.</para>
        /// </summary>
        /// <param name="value">The value to set the struct value to.</param>
        public static explicit operator HMONITOR(nint value)
        {
            return new HMONITOR(value);
        }

        /// <summary>
        /// <para>Determines whether both <see cref="HMONITOR" /> structs are identical.</para>
        /// </summary>
        /// <param name="left">The left hand side of the comparison operation.</param>
        /// <param name="right">The right hand side of the comparison operation.</param>
        /// <returns>
        /// <see langword="true" /> if both structs are identical, otherwise <see langword="false" />.
        /// </returns>
        public static bool operator ==(HMONITOR left, HMONITOR right)
        {
            // Equality compares only the raw handle value, so two wrappers of the same monitor
            // handle are always equal.
            return left.Value == right.Value;
        }

        /// <summary>
        /// <para>Determines whether both <see cref="HMONITOR" /> structs are not identical.</para>
        /// </summary>
        /// <param name="left">The left hand side of the comparison operation.</param>
        /// <param name="right">The right hand side of the comparison operation.</param>
        /// <returns>
        /// <see langword="true" /> if both structs are not identical, otherwise <see langword="false" />.
        /// </returns>
        public static bool operator !=(HMONITOR left, HMONITOR right)
        {
            return !(left == right);
        }

        /// <summary>
        /// <para>Determines whether the specified <see cref="HMONITOR" /> is identical to the current <see cref="HMONITOR" />.</para>
        /// </summary>
        /// <param name="other">The <see cref="HMONITOR" /> to compare with the current <see cref="HMONITOR" />.</param>
        /// <returns>
        /// <see langword="true" /> if the specified <see cref="HMONITOR" /> is equal to the current <see cref="HMONITOR" />; otherwise, <see langword="false" />.
        /// </returns>
        public bool Equals(HMONITOR other)
        {
            return Value == other.Value;
        }

        /// <summary>
        /// <para>Determines whether the specified object is identical to the current <see cref="HMONITOR" />.</para>
        /// </summary>
        /// <param name="obj">The object to compare with the current <see cref="HMONITOR" />.</param>
        /// <returns>
        /// <see langword="true" /> if the specified object is equal to the current <see cref="HMONITOR" />; otherwise, <see langword="false" />.
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is HMONITOR other && Equals(other);
        }

        /// <summary>
        /// <para>Calculates the hash code for the current <see cref="HMONITOR" />.</para>
        /// </summary>
        /// <returns>The calculated hash code.</returns>
        public override int GetHashCode()
        {
            // The hash is taken from the raw value, so it agrees with the equality operators.
            return Value.GetHashCode();
        }
    }
}
