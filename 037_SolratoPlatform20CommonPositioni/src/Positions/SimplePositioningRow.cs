/*
 * Tracks one physical row: the logical PositioningRows placed in it, the volume they occupy, and
 * the lowest cycle among them. The first row added sets the group. Each later row must be in the
 * same group and fit in VolumeLeft. When the row is empty it is reset to NoGroup, zero volume and
 * a MinimumCycle of int.MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Positioning.Positions
{
    public class SimplePositioningRow
    {
        /// <summary>
        /// A shared sentinel group, given a very high index, used by every empty row.
        /// </summary>
        public static PositioningGroup NoGroup { get; } =
            new PositioningGroup("No Group", PositioningGroupType.Default) { GroupIndex = 99999 };

        private static readonly PositioningRow.PositioningRowVialContentComparer _positioningRowComparer = new PositioningRow.PositioningRowVialContentComparer();

        public SimplePositioningRow(int deadVolume, int maxVolume)
        {
            OccupiedVolume = 0;
            DeadVolume = deadVolume;
            MaxVolume = maxVolume;
            Group = NoGroup;
            MinimumCycle = int.MaxValue;
            Rows = new List<PositioningRow>();
        }

        /// <summary>
        /// With MaxVolume 200, DeadVolume 20 and OccupiedVolume 150, VolumeLeft is 30.
        /// </summary>
        public FixedDecimal VolumeLeft => MaxVolume - OccupiedVolume - DeadVolume;
        int DeadVolume { get; }
        int MaxVolume { get; }
        public FixedDecimal OccupiedVolume { get; set; }
        public int MinimumCycle { get; set; }
        public PositioningGroup Group { get; set; }
        public List<PositioningRow> Rows { get; }
        public bool HasLockedRow => Rows.Any(row => row.LockedPosition);
        public bool IsMix => Rows.Any(row => row.IsMix);
        public bool IsPredip => Rows.Any(row => row.PositionRowType == PositionRowType.Predip || row.PositionRowType == PositionRowType.PredipMixSolution);
        public bool IsEmpty => Rows.Count == 0;
        public bool HasRowInCycleWithLockedRow => Rows.Any(row => row.InCycleWithLockedPosition);

        /// <summary>
        /// An empty row accepts anything. Otherwise pooling needs the same group, a group that
        /// allows pooling, and content equal to the first row under the vial-content comparer.
        /// </summary>
        public bool CanContentBePooled(PositioningRow row)
        {
            if (IsEmpty) return true;
            var first = Rows[0];
            return Group == row.Group && Group.PoolingAllowed && _positioningRowComparer.Equals(first, row);
        }

        /// <summary>
        /// The first row is accepted without a volume check. A later row is rejected, with no state
        /// changed, if its group differs or its volume exceeds VolumeLeft.
        /// </summary>
        public bool AddRow(PositioningRow row, FixedDecimal volume)
        {
            if (IsEmpty)
            {
                Rows.Add(row);
                Group = row.Group;
                OccupiedVolume += volume;
                MinimumCycle = row.Cycle;
                return true;
            }
            if (row.Group != Group)
                return false;

            if (VolumeLeft < volume)
                return false;

            Rows.Add(row);
            OccupiedVolume += volume;
            MinimumCycle = Math.Min(row.Cycle, MinimumCycle);
            return true;
        }

        /// <summary>
        /// The volume is not stored per row, so the caller must pass the same volume that was
        /// added. Removing the last row resets everything, whatever volume is passed.
        /// </summary>
        public void RemoveRow(PositioningRow row, FixedDecimal volume)
        {
            if (!Rows.Remove(row)) return;
            if (Rows.Count <= 0)
            {
                OccupiedVolume = 0;
                MinimumCycle = int.MaxValue;
                Group = NoGroup;
                return;
            }
            OccupiedVolume -= volume;
            // The minimum is recomputed only when the removed row held it. For example, with
            // cycles 3 and 5, removing 3 gives 5.
            MinimumCycle = (row.Cycle == MinimumCycle) ? Rows.Min(r => r.Cycle) : MinimumCycle;
        }

        public void Clear()
        {
            Rows.Clear();
            OccupiedVolume = 0;
            MinimumCycle = int.MaxValue;
            Group = NoGroup;
        }

        /// <summary>
        /// The copy has its own Rows list but refers to the same PositioningRow objects and the
        /// same group.
        /// </summary>
        internal SimplePositioningRow ShallowCopy()
        {
            var copy = new SimplePositioningRow(DeadVolume, MaxVolume) { OccupiedVolume = OccupiedVolume, Group = Group };
            copy.Rows.AddRange(Rows);
            copy.MinimumCycle = MinimumCycle;
            return copy;
        }
    }
}
