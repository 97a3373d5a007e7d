/*
 * Represents one row of eight vials to be placed, along with its group, volume, lock state, mix
 * links and concentration series. A nested comparer treats two rows as equal when their eight
 * vials match and caches the hash on the row itself; Plate uses it to decide which rows may pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.Positioning
{
    public partial class PositioningRow
    {
        /// <summary>
        /// Reads exactly eight vials from each row, which matches what the constructor creates.
        /// </summary>
        internal class PositioningRowVialContentComparer: IEqualityComparer<PositioningRow>
        {
            public bool Equals(PositioningRow x, PositioningRow y)
            {
                if (x == y) return true;
                if (x._hashCode != y._hashCode) return false;

                var xVials = x.Vials;
                var yVials = y.Vials;

                for (var i = 0; i < 8; i++)
                {
                    if (!xVials[i].Equals(yVials[i])) return false;
                }
                return true;
            }

            public int GetHashCode(PositioningRow obj)
            {
                // The hash is computed once per row and after that is returned from _hashCode.
                if (obj._hashCode != null) return (int) obj._hashCode;
                // unchecked lets the multiply-add combination of vial hashes wrap on overflow
                // instead of throwing.
                unchecked
                {
                    int hash = -1012818205;
                    foreach (var item in obj.Vials)
                    {
                        hash = (hash * -1521134295) + item.GetHashCode();
                    }
                    obj._hashCode = hash;
                    return hash;
                }
            }
        }
        private int? _hashCode;

        public InjectPosition InjectPosition { get; set; }
        public List<PositioningVial> Vials { get; private set; }
        public PositioningGroup Group { get; set; }
        public PositionRowType PositionRowType { get; set; }
        public PositioningRow MixWellRow { get; set; }
        public PositioningRow MixWithSolutionRow { get; set; }
        public PositioningRow SolutionRow { get; set; }
        public FixedDecimal Volume { get; set; }
        public bool LockedPosition { get; set; }
        public int PositioningId { get; set; }

        public bool IsMix { get; set; }
        public int MixRatio { get; set; }
        public int MixWellPlateIndex { get; set; }

        public ErrorInfo Error { get; set; }
        public int? ConcentrationSeries { get; set; }
        /// <summary>
        /// The series number under its newer name; the same value as ConcentrationSeries.
        /// </summary>
        public int? SeriesId { get => ConcentrationSeries; set => ConcentrationSeries = value; }
        public bool InCycleWithLockedPosition { get; set; }
        private int _cycle;
        public int Cycle { get => _cycle; set => _cycle = value; }

        public PositioningRow()
        {
            LockedPosition = false;
            InCycleWithLockedPosition = false;
            // Each new row holds eight empty vials, so Vials can be indexed 0 to 7 right after
            // construction.
            Vials = Enumerable.Range(0, 8).Select(x => new EmptyPositioningVial()).Cast<PositioningVial>().ToList();
        }

        /// <summary>
        /// Chains to the default constructor so the eight vials exist before the other fields are
        /// set; the volume is converted from double to FixedDecimal.
        /// </summary>
        public PositioningRow(bool positionLocked, double volume, PositionRowType positionRowType): this()
        {
            LockedPosition = positionLocked;
            Volume = new FixedDecimal(volume);
            PositionRowType = positionRowType;
        }
    }
}
