/*
 * Holds one reference-subtraction time correction: a start time kept in whole milliseconds and a
 * correction in seconds. Ordering and the comparison operators use only the start time. Equality,
 * the equality operators and hashing use both the start time and the correction.
 */
namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Represents the time correction needed after an inject event, for references subtraction
    /// compensation. Times are in seconds.
    /// </summary>
    public struct TimeCorrection : IComparable<TimeCorrection>, IEquatable<TimeCorrection>
    {
        /// <summary>
        /// Gets the starting time of the correction.
        /// </summary>
        public float FromTime
        {
            // Derived from the stored milliseconds on each read, so the milliseconds are the only
            // stored start time.
            get { return Common.MillisToSeconds(this.FromTimeMillis); }
        }

        public int FromTimeMillis
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the time correction (in seconds) to be applied, from FromTime and up until the next defined time correction
        /// </summary>
        public float Correction
        {
            get;
            private set;
        }

        /// <summary>
        /// Integer division drops the last millisecond digit: 12345 ms gives 1234.
        /// </summary>
        internal long FromTimeInCentiSeconds { get { return this.FromTimeMillis / 10; } }

        /// <summary>
        /// Chaining to this() initializes the struct, so the auto-property setters can be used in
        /// the constructor.
        /// </summary>
        internal TimeCorrection(int fromTimeMillis, float correction) : this()
        {
            this.FromTimeMillis = fromTimeMillis;
            this.Correction = correction;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("fromTime=");
            sb.Append(this.FromTime.ToString(NumberFormatInfo.InvariantInfo));
            sb.Append(", correction=");
            sb.Append(this.Correction.ToString(NumberFormatInfo.InvariantInfo));
            return sb.ToString();
        }

        public int CompareTo(TimeCorrection other)
        {
            // Only the start time is compared, so two corrections with the same start but
            // different values compare as 0 while Equals reports them unequal.
            return Math.Sign(this.FromTimeMillis - other.FromTimeMillis);
        }

        public bool Equals(TimeCorrection other)
        {
            if (this.FromTimeMillis != other.FromTimeMillis)
            {
                return false;
            }

            return this.Correction.Equals(other.Correction);
        }

        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares, so equal values hash alike.
            return this.FromTimeMillis.GetHashCode() ^ this.Correction.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Null and values of any other type are unequal.
            if (!(obj is TimeCorrection))
            {
                return false;
            }

            return this.Equals((TimeCorrection)obj);
        }

        public static bool operator==(TimeCorrection correction1, TimeCorrection correction2)
        {
            return correction1.Equals(correction2);
        }

        public static bool operator !=(TimeCorrection correction1, TimeCorrection correction2)
        {
            return !correction1.Equals(correction2);
        }

        public static bool operator <(TimeCorrection left, TimeCorrection right)
        {
            return left.CompareTo(right) < 0;
        }

        public static bool operator >(TimeCorrection left, TimeCorrection right)
        {
            return left.CompareTo(right) > 0;
        }
    }
}
