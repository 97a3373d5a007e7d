/*
 * Immutable min/max pair whose constructor rejects a min above max; ToString formats it with the
 * invariant culture, so Range<int>(0, 100) prints "[0, 100]".
 */
using System;
using System.Runtime.CompilerServices;

namespace Solrato.Platform16.Common.Validation.DefaultRanges
{
    /// <summary>
    /// default(Range&lt;T&gt;) skips the constructor check and leaves both bounds at T's default
    /// value.
    /// </summary>
    public readonly struct Range<T> where T : IComparable<T>
    {
        public Range(T min, T max)
        {
            if (min.CompareTo(max) > 0)
            {
                throw new ArgumentException("min must be <= max");
            }

            Min = min;
            Max = max;
        }

        public T Min { get; }

        public T Max { get; }

        public override string ToString()
        {
            return FormattableString.Invariant($"[{Min}, {Max}]");
        }
    }
}
