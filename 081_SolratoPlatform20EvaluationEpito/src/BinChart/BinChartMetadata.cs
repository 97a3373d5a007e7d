/*
 * Wraps a comparable value with an availability status so bin chart entries can be sorted and
 * compared. Ordering compares the status first and the value second, both through
 * NaturalSortComparer. Equality checks both members with object.Equals, while the hash uses only
 * the value.
 */
using System;
using Solrato.Platform20.Common.Comparer;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    public struct BinChartMetadata : IComparable<BinChartMetadata>, IComparable
    {
        /// <summary>
        /// Builds a fresh instance with a null value on every read. Two such instances are equal,
        /// since both their status and their value match.
        /// </summary>
        public static BinChartMetadata NotAvailable => new BinChartMetadata(BinChartMetadataStatus.NotAvailable, null);

        public BinChartMetadataStatus MetadataStatus { get; }

        public IComparable Value { get; }

        /// <summary>
        /// Any value given here, including null, is marked Available.
        /// </summary>
        public BinChartMetadata(IComparable value)
            : this(BinChartMetadataStatus.Available, value)
        {
        }

        private BinChartMetadata(BinChartMetadataStatus metadataStatus, IComparable value)
        {
            MetadataStatus = metadataStatus;
            Value = value;
        }

        public int CompareTo(BinChartMetadata other)
        {
            int statusComparison = NaturalSortComparer.Default.Compare(MetadataStatus, other.MetadataStatus);
            if (statusComparison != 0)
            {
                return statusComparison;
            }
            return NaturalSortComparer.Default.Compare(Value, other.Value);
        }

        public int CompareTo(object obj)
        {
            // An argument that is not a BinChartMetadata, including null, compares as equal (0)
            // instead of throwing.
            if (!(obj is BinChartMetadata))
            {
                return 0;
            }
            BinChartMetadata other = (BinChartMetadata)obj;
            return CompareTo(other);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is BinChartMetadata))
            {
                return false;
            }
            BinChartMetadata other = (BinChartMetadata)obj;
            return Equals(MetadataStatus, other.MetadataStatus) && Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            // The status is left out of the hash. Equal instances still share a hash, because
            // equality needs equal values. A null value hashes to 0.
            return Value?.GetHashCode() ?? 0;
        }

        public static bool operator ==(BinChartMetadata left, BinChartMetadata right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(BinChartMetadata left, BinChartMetadata right)
        {
            return !(left == right);
        }

        public static bool operator <(BinChartMetadata left, BinChartMetadata right)
        {
            return left.CompareTo(right) < 0;
        }

        public static bool operator >(BinChartMetadata left, BinChartMetadata right)
        {
            return left.CompareTo(right) > 0;
        }
    }
}
