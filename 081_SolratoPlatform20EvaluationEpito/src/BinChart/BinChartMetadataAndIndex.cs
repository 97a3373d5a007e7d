/*
 * Pairs a bin chart metadata entry with an integer index as an immutable value with member-wise
 * equality and a combined hash.
 */
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    public struct BinChartMetadataAndIndex
    {
        public BinChartMetadata Metadata { get; }

        public Int32 Index { get; }

        public BinChartMetadataAndIndex(BinChartMetadata metadata, Int32 index)
        {
            Metadata = metadata;
            Index = index;
        }

        public bool Equals(BinChartMetadataAndIndex other)
        {
            return Metadata.Equals(other.Metadata) && Index == other.Index;
        }

        public override bool Equals(object obj)
        {
            return obj is BinChartMetadataAndIndex && Equals((BinChartMetadataAndIndex)obj);
        }

        public override int GetHashCode()
        {
            // Multiplying by the prime 397 before the XOR spreads the metadata hash, so entries
            // that swap hash and index values rarely collide. The product can overflow, which
            // wraps silently unless the build enables overflow checking.
            return (Metadata.GetHashCode() * 397) ^ Index;
        }

        public static bool operator ==(BinChartMetadataAndIndex left, BinChartMetadataAndIndex right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(BinChartMetadataAndIndex left, BinChartMetadataAndIndex right)
        {
            return !(left == right);
        }
    }
}
