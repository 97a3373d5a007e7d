/*
 * One run of the X delta encoding: from Index on, X grows by DeltaValue per point. ToSingleArray
 * uses Offset only on the first entry. It compares by value, with the hash computed once in the
 * constructor.
 */
namespace Solrato.Platform20.Common.Import.TimeCorrections
{
    public class TimeCorrectorXDeltaValue
    {
        private readonly int _hashCode;

        public int Index { get; }
        public decimal DeltaValue { get; }
        public decimal? Offset { get; }

        public TimeCorrectorXDeltaValue(int index, decimal deltaValue, decimal? offset)
        {
            Index = index;
            DeltaValue = deltaValue;
            Offset = offset;
            _hashCode = 23;
            _hashCode = _hashCode*31 + index.GetHashCode();
            _hashCode = _hashCode*31 + deltaValue.GetHashCode();
            // A null Offset hashes to 0, because Nullable's GetHashCode returns 0 when it has no
            // value.
            _hashCode = _hashCode*31 + offset.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as TimeCorrectorXDeltaValue;
            return other != null &&
                   Equals(Index, other.Index) &&
                   Equals(DeltaValue, other.DeltaValue) &&
                   Equals(Offset, other.Offset);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
