/*
 * A time correction that starts at FromTime. TimeCorrector chooses the entry whose range holds an
 * X value and subtracts its Correction from that X. It compares by value, and its hash is computed
 * once because both fields are read-only.
 */
using System;

namespace Solrato.Platform20.Common.Import.TimeCorrections
{
    public class TimeCorrectorTimeCorrection
    {
        private readonly int _hashCode;

        public double FromTime { get; }
        public decimal Correction { get; }

        public TimeCorrectorTimeCorrection(double fromTime, decimal correction)
        {
            // Zero is allowed. A curve whose corrections are all zero is returned uncorrected.
            if (correction < 0)
            {
                throw new ArgumentException("Correction must be zero or positive.", nameof(correction));
            }

            FromTime = fromTime;
            Correction = correction;

            _hashCode = 23;
            // The hash math overflows and wraps, since the default context is unchecked.
            _hashCode = _hashCode*31 + fromTime.GetHashCode();
            _hashCode = _hashCode*31 + correction.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as TimeCorrectorTimeCorrection;
            return other != null &&
                   Equals(FromTime, other.FromTime) &&
                   Equals(Correction, other.Correction);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
