/*
 * A concrete Range that rejects min > max with ArgumentException. An empty-side limit (min +∞ or
 * max −∞) skips the check so that empty ranges can still be built.
 */
using System;
using System.Linq;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    /// <summary>
    /// Represents a range between two values.
    /// </summary>
    public class MinMaxRange : Range
    {
        public MinMaxRange(double min, double max) : base(min, max)
        {
            if (double.IsPositiveInfinity(min))
                return;

            if (double.IsNegativeInfinity(max))
                return;

            if (min > max)
            {
                throw new ArgumentException("min > max");
            }
        }

        /// <summary>
        /// Widens the range to cover both. Merging with NoBounds keeps this range unchanged,
        /// because +∞ and −∞ lose to every other value.
        /// </summary>
        public override Range Merge(Range other)
        {
            return new MinMaxRange(Math.Min(Min, other.Min), Math.Max(Max, other.Max));
        }
    }
}
