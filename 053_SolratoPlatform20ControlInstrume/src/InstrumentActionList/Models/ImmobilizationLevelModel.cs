/*
 * Maps a pair of flow channel and flow cell to an optional immobilization level. Keys compare by
 * value, so a Key built fresh for a lookup finds the entry stored under an equal pair.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models
{
    public class ImmobilizationLevelModel
    {
        /// <summary>
        /// The hash is computed once at construction. Example: channel 2, cell 3 gives (23 × 31 +
        /// 2) × 31 + 3 = 22168.
        /// </summary>
        private sealed class Key
        {
            private readonly short _flowChannel;
            private readonly short _flowCell;
            private readonly int _hashCode;

            public Key(short flowChannel, short flowCell)
            {
                _flowChannel = flowChannel;
                _flowCell = flowCell;
                _hashCode = 23;
                _hashCode = (_hashCode * 31) + _flowChannel;
                _hashCode = (_hashCode * 31) + _flowCell;
            }

            public override bool Equals(object obj)
            {
                var other = obj as Key;
                // Both fields must match; any non-Key object compares unequal.
                return other != null && Equals(_flowChannel, other._flowChannel) && Equals(_flowCell, other._flowCell);
            }

            public override int GetHashCode()
            {
                return _hashCode;
            }
        }

        private readonly IDictionary<Key, double?> _immobilizationLevelMap = new Dictionary<Key, double?>();

        public void SetImmobilizationLevel(short flowChannel, short flowCell, double? immobilizationLevel)
        {
            // Setting the same pair again overwrites the earlier level.
            _immobilizationLevelMap[new Key(flowChannel, flowCell)] = immobilizationLevel;
        }

        public double? GetImmobilizationLevel(short flowChannel, short flowCell)
        {
            // A missing pair and a pair stored with a null level both return null, so callers
            // cannot tell the two cases apart.
            return !_immobilizationLevelMap.TryGetValue(new Key(flowChannel, flowCell), out double? value) ? null : value;
        }
    }
}
