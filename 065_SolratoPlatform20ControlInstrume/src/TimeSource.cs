/*
 * Provides a logical clock: TimeSource hands out Timestamp values counting up from 0, Timestamp is
 * an ordered value wrapper around that count, and TrayTimestamps holds the timestamp of the last
 * tray change.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public sealed class TimeSource
    {
        private long _timestamp;

        /// <summary>
        /// Reads without advancing, so repeated reads give the same value.
        /// </summary>
        public Timestamp Current => new Timestamp(this._timestamp);

        /// <summary>
        /// Returns the value before incrementing: the first call gives 0, the next gives 1.
        /// </summary>
        public Timestamp GetAndAdvance()
        {
            var ret = new Timestamp(this._timestamp);
            ++this._timestamp;
            return ret;
        }
    }

    /// <summary>
    /// Equality, hashing and every comparison operator depend only on Time, so they agree with each
    /// other.
    /// </summary>
    public readonly struct Timestamp : IEquatable<Timestamp>, IComparable<Timestamp>
    {
        public Timestamp(long time)
        {
            this.Time = time;
        }

        private long Time { get; }

        public int CompareTo(Timestamp other)
        {
            return this.Time.CompareTo(other.Time);
        }

        public override bool Equals(object obj)
        {
            return obj is Timestamp time && Equals(time);
        }

        public bool Equals(Timestamp other)
        {
            return this.Time == other.Time;
        }

        public override int GetHashCode()
        {
            return this.Time.GetHashCode();
        }

        public static bool operator ==(Timestamp left, Timestamp right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Timestamp left, Timestamp right)
        {
            return !(left == right);
        }

        public static bool operator <(Timestamp left, Timestamp right)
        {
            return left.CompareTo(right) < 0;
        }

        public static bool operator >(Timestamp left, Timestamp right)
        {
            return left.CompareTo(right) > 0;
        }

        public static bool operator <=(Timestamp left, Timestamp right)
        {
            return left.CompareTo(right) <= 0;
        }

        public static bool operator >=(Timestamp left, Timestamp right)
        {
            return left.CompareTo(right) >= 0;
        }

        public override string ToString()
        {
            // Formatted with the invariant culture, so the text does not depend on the current
            // culture.
            return this.Time.ToString(CultureInfo.InvariantCulture);
        }
    }

    public sealed class TrayTimestamps
    {
        public Timestamp LastTrayChange { get; set; }
    }

}
