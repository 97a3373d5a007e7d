/*
 * Immutable, order-sensitive key for a connection between two bin numbers: (1, 2) and (2, 1) are
 * different keys, and Reverse returns the swapped one so both directions of a pair can be looked
 * up. Equality compares both fields, and the hash mixes Bin1 before Bin2, so equal keys hash alike
 * while swapped pairs usually hash apart.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    internal struct BinChartConnectionKey : System.IEquatable<BinChartConnectionKey>
    {
        public BinChartConnectionKey(int bin1, int bin2)
        {
            Bin1 = bin1;
            Bin2 = bin2;
        }

        public int Bin1 { get; }
        public int Bin2 { get; }

        public override bool Equals(object obj)
        {
            // A boxed key of this type compares by value, and any other object, including null, is
            // unequal.
            return obj is BinChartConnectionKey && Equals((BinChartConnectionKey)obj);
        }

        public bool Equals(BinChartConnectionKey other)
        {
            return Bin1 == other.Bin1 && Bin2 == other.Bin2;
        }

        public BinChartConnectionKey Reverse()
        {
            return new BinChartConnectionKey(Bin2, Bin1);
        }

        public override int GetHashCode()
        {
            var hashCode = -2120675511;
            hashCode = hashCode * -1521134295 + Bin1.GetHashCode();
            hashCode = hashCode * -1521134295 + Bin2.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(BinChartConnectionKey key1, BinChartConnectionKey key2)
        {
            return key1.Equals(key2);
        }

        public static bool operator !=(BinChartConnectionKey key1, BinChartConnectionKey key2)
        {
            return !(key1 == key2);
        }
    }
}
