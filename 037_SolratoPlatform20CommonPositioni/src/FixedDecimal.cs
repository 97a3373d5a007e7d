/*
 * Stores decimal quantities as a long count of millionths so that sums, differences and
 * comparisons are exact. Values enter as an int (exact), a double (rounded to the nearest
 * millionth) or a raw count through FromFixedValue. Every operator works on the raw counts.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Reason for using fixed decimal is that floating points are to imprecise resulting is some misbehaving.
    /// Plancks constant 6.62607015 × 10−34 J s might be representable. However in chemical cases the error's are too big.
    /// </summary>
    public struct FixedDecimal
    {
        /// <summary>
        /// Six decimal places, so 1.5 is stored as 1500000.
        /// </summary>
        private static readonly long ScalingFactor = 1000000L;

        public FixedDecimal(int value)
        {
            // Integers convert exactly: 3 becomes 3000000.
            this.FixedValue = value * ScalingFactor;
        }

        public FixedDecimal(double value)
        {
            // The value is rounded to the nearest millionth. Math.Round's default sends exact
            // midpoints to the even count.
            this.FixedValue = (long)Math.Round(value * ScalingFactor);
        }

        private FixedDecimal(long fixedValue)
        {
            this.FixedValue = fixedValue;
        }

        public double DoubleValue => this.FixedValue / (double)ScalingFactor;

        public long FixedValue { get; }

        public static bool operator ==(FixedDecimal a, FixedDecimal b)
        {
            return a.FixedValue == b.FixedValue;
        }

        public static bool operator !=(FixedDecimal a, FixedDecimal b)
        {
            return !(a.FixedValue == b.FixedValue);
        }

        public override bool Equals(object obj)
        {
            if (obj is FixedDecimal)
            {
                FixedDecimal fd = (FixedDecimal)obj;
                return this == fd;
            }

            return false;
        }

        /// <summary>
        /// The hash comes from the raw count, which keeps it consistent with == and Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.FixedValue.GetHashCode();
        }

        public override string ToString()
        {
            // The output is culture-independent, has at most six fractional digits and no trailing
            // zeros, so 2.5 prints as 2.5.
            var d1 = this.DoubleValue.ToString("######.######", CultureInfo.InvariantCulture);
            return d1;
        }

        public static FixedDecimal operator +(FixedDecimal a, FixedDecimal b)
        {
            return new FixedDecimal(a.FixedValue + b.FixedValue);
        }

        public static FixedDecimal operator -(FixedDecimal a, FixedDecimal b)
        {
            return new FixedDecimal(a.FixedValue - b.FixedValue);
        }

        public static bool operator >=(FixedDecimal a, FixedDecimal b)
        {
            return a.FixedValue >= b.FixedValue;
        }

        public static bool operator >(FixedDecimal a, FixedDecimal b)
        {
            return a.FixedValue > b.FixedValue;
        }

        public static bool operator <(FixedDecimal a, FixedDecimal b)
        {
            return a.FixedValue < b.FixedValue;
        }

        public static bool operator <=(FixedDecimal a, FixedDecimal b)
        {
            return a.FixedValue <= b.FixedValue;
        }

        public static FixedDecimal operator *(FixedDecimal a, FixedDecimal b)
        {
            // The raw product has twelve decimal places, so it is divided back by the scale, and
            // integer division truncates toward zero. For example, 1.5*1.5 is
            // 1500000*1500000/1000000 = 2250000, which is 2.25, while 0.000001*0.5 gives 0.
            return new FixedDecimal(a.FixedValue * b.FixedValue / ScalingFactor);
        }

        public static implicit operator FixedDecimal(int i)
        {
            return new FixedDecimal(i);
        }

        public static FixedDecimal FromFixedValue(long fix)
        {
            return new FixedDecimal(fix);
        }
    }
}
