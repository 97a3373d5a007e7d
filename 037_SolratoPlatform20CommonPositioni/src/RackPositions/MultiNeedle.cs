/*
 * Describes a needle head by its needle count and the spacing between needles, with value equality
 * so that heads with the same count and spacing compare and hash alike.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    public class MultiNeedle
    {
        /// <summary>
        /// Shared one- and eight-needle heads, both built through the one-argument constructor and
        /// so both with spacing 903.
        /// </summary>
        public static readonly MultiNeedle SolratoSeries1Needles = new MultiNeedle(1), SolratoSeries8Needles = new MultiNeedle(8);
        public int NeedleSpacing { get; private set; }
        public int NumberOfNeedles { get; private set; }
        public MultiNeedle(int numberOfNeedles, int needleSpacing)
        {
            if (numberOfNeedles < 1)
            {
                throw new System.ArgumentException("Invalid number of needles");
            }
            // Spacing is only checked when there is more than one needle, so a single needle may
            // carry zero or a negative spacing.
            if (numberOfNeedles > 1 && needleSpacing <= 0)
            {
                throw new ArgumentException("Invalid needle spacing");
            }
            this.NumberOfNeedles = numberOfNeedles;
            this.NeedleSpacing = needleSpacing;

        }

        public MultiNeedle(int numberOfNeedles)
            : this(numberOfNeedles, 903)
        {
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            MultiNeedle multiNeed = (MultiNeedle)obj;
            return (this.NumberOfNeedles == multiNeed.NumberOfNeedles && this.NeedleSpacing == multiNeed.NeedleSpacing);
        }

        public override int GetHashCode()
        {
            // XOR of both fields, so equal heads always give equal hashes; for example, 8 needles
            // with spacing 903 hash to 911.
            return this.NumberOfNeedles ^ this.NeedleSpacing;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "NumberOfNeedles" + "=" + "{0}" + ", " + "NeedleSpacing" + "=" + "{1}", this.NumberOfNeedles, this.NeedleSpacing);
        }
    }
}
