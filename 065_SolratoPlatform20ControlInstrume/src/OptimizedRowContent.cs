namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    using Solrato.Platform20.Common.Positioning;

    /// <summary>
    /// Keeps the <see cref="OptimizedContent"/> <see cref="RowContent"/>.
    /// </summary>
    public readonly struct OptimizedRowContent : System.IEquatable<OptimizedRowContent>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptimizedRowContent"/> struct.
        /// </summary>
        /// <param name="optimized">The optimized version of the row content.</param>
        /// <param name="content">The represented <see cref="RowContent"/>.</param>
        public OptimizedRowContent(long optimized, RowContent content)
        {
            this.Optimized = optimized;
            this.Content = content;
        }

        /// <summary>
        /// Gets the optimized representation of the content.
        /// </summary>
        public long Optimized { get; }

        /// <summary>
        /// Gets the <see cref="RowContent"/> represented.
        /// </summary>
        public RowContent Content { get; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A boxed value of another type, or null, is never equal.
            return obj is OptimizedRowContent content && this.Equals(content);
        }

        /// <inheritdoc />
        public bool Equals(OptimizedRowContent other)
        {
            // Equality looks only at the optimized value, so two instances with different content
            // but the same number count as equal.
            return this.Optimized == other.Optimized;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Kept in step with Equals: hashing only the optimized value keeps equal instances in
            // the same bucket.
            return this.Optimized.GetHashCode();
        }

        /// <summary>
        /// Equals operator.
        /// </summary>
        /// <param name="left">Left content.</param>
        /// <param name="right">Right content.</param>
        /// <returns>True if the contents are equal, false otherwise.</returns>
        public static bool operator ==(OptimizedRowContent left, OptimizedRowContent right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Not equals operator.
        /// </summary>
        /// <param name="left">Left content.</param>
        /// <param name="right">Right content.</param>
        /// <returns>True if the contents are not equal, false otherwise.</returns>
        public static bool operator !=(OptimizedRowContent left, OptimizedRowContent right)
        {
            return !(left == right);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Displays the content, so two instances that print differently may still compare
            // equal.
            return this.Content.ToString();
        }
    }
}
