/*
 * Immutable interval of x values with value equality, symmetric widening and an inclusive
 * containment test. FlowChannelKeyToAllSamplesXRangeMapFactory builds one per flow channel from
 * sample cycle means.
 */
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
    public readonly struct XRange : IEquatable<XRange>
    {
        public double XMin { get; }

        public double XMax { get; }

        public XRange(double xMin, double xMax)
        {
            XMin = xMin;
            XMax = xMax;
        }

        public XRange WithExtrapolation(double factor)
        {
            // Each side grows by factor times the width. For example, 10 to 20 with factor 0.5
            // gives delta 5 and returns 5 to 25. A negative factor shrinks the range, and a
            // zero-width range comes back unchanged.
            var delta = factor * (XMax - XMin);

            return new XRange(XMin - delta, XMax + delta);
        }

        public bool ContainsXRange(XRange otherXRange)
        {
            // Bounds are inclusive, so a range contains itself.
            return XMin <= otherXRange.XMin && otherXRange.XMax <= XMax;
        }

        public bool Equals(XRange other)
        {
            // double.Equals treats NaN as equal to NaN, unlike the == operator on doubles.
            return XMin.Equals(other.XMin) && XMax.Equals(other.XMax);
        }

        public override bool Equals(object obj)
        {
            return obj is XRange other && Equals(other);
        }

        public override int GetHashCode()
        {
            return XMin.GetHashCode() * 397 ^ XMax.GetHashCode();
        }

        public static bool operator ==(XRange left, XRange right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(XRange left, XRange right)
        {
            return !left.Equals(right);
        }
    }
}
