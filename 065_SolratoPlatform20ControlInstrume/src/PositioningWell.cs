/*
 * Tracks the rows placed in one well and the volume left for them. TryAdd runs CanAccept and then
 * updates the row map, the priority index, per-group counts, volumes, locked position and mix
 * count together. Remove and Clear undo that same state, and the private setters keep all changes
 * to it inside these methods. The first row added becomes the guiding row, and every later request
 * must pool with it. The well's dead volume is written onto each row it holds, so rows linked to
 * it as a mix row can compute their volume.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public sealed class PositioningWell
    {
        /// <summary>
        /// Volume taken off the deposition row before its volume is compared with the dead volume
        /// in the return-well check of CanAccept.
        /// </summary>
        private const int DepositionOverheadVolume = 11;

        public PositioningWell(int totalVolume, int deadVolume, int totalMixVolume, bool supportsReturn)
        {
            TotalVolume = totalVolume;
            DeadVolume = deadVolume;
            TotalMixVolume = totalMixVolume;
            SupportsReturn = supportsReturn;
            // Usable volume excludes the dead volume: total 200, dead 20 and mix total 100 give
            // 180 normal and 80 mix volume.
            AvailableVolume = totalVolume - deadVolume;
            AvailableMixVolume = totalMixVolume - deadVolume;
        }

        /// <summary>
        /// Maps each placed row to its request, so Remove gives back exactly the volume that was
        /// allocated.
        /// </summary>
        private Dictionary<PositioningRow, PositioningRequest> Rows { get; } = new Dictionary<PositioningRow, PositioningRequest>();

        /// <summary>
        /// Count of placed rows per row group; an entry is removed when its count reaches zero, so
        /// HasGroup sees only groups that are present.
        /// </summary>
        private Dictionary<PositioningRowGroup, int> Groups { get; } = new Dictionary<PositioningRowGroup, int>();

        /// <summary>
        /// The same rows keyed by priority; used for PlacedRows and MaximumPriority and for picking
        /// a new guiding row.
        /// </summary>
        private SortedMultiDictionary<long, PositioningRow> RowsInPriorityOrder { get; } = new SortedMultiDictionary<long, PositioningRow>(InvertedLongComparer.Instance);

        public InjectPosition Position { get; private set; }

        public int TotalVolume { get; }

        public int DeadVolume { get; }

        public int TotalMixVolume { get; }

        /// <summary>
        /// Also true for an empty well, since All holds when there are no rows.
        /// </summary>
        public bool HasOnlyFakedRows => Rows.All(r => r.Key.Id <= 0);

        public bool IsEmpty => NumberOfPlacedRows <= 0;

        public bool HasRows => NumberOfPlacedRows > 0;

        public bool SupportsMix => TotalMixVolume > 0;

        public bool SupportsReturn { get; }

        public int AllocatedVolume { get; private set; }

        public int AvailableVolume { get; private set; }

        public int AvailableMixVolume { get; private set; }

        public int LockedRows { get; private set; }

        public int MixWellRows { get; private set; }

        public bool AllRowsCanBeMoved => LockedRows <= 0;

        /// <summary>
        /// An empty well reports long.MaxValue.
        /// </summary>
        public long MaximumPriority => HasRows ? RowsInPriorityOrder.MinKey : long.MaxValue;

        public IEnumerable<PositioningRow> PlacedRows => RowsInPriorityOrder.ValuesInOrder;

        public PositioningRowGroup GuidingGroup => GuidingRow?.Group;
        public int NumberOfPlacedRows => Rows.Count;

        /// <summary>
        /// The row that CanAccept checks every new request against with CanPoolRows; it is the
        /// first row added and is replaced when it is removed.
        /// </summary>
        private PositioningRow GuidingRow { get; set; }

        internal PositioningRequest GetRequestForRow(PositioningRow row)
        {
            return Rows[row];
        }

        /// <summary>
        /// Checks, in order, the locked position, mix and return exclusivity, volume, return
        /// support and poolability with the guiding row. Failures of unlocked requests mostly
        /// return false without a report, while locked requests also report the reason.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool CanAccept(PositioningRequest row, IErrorReporter errorReporter)
        {
            // A locked request fits only a well that is unlocked or locked to the same position.
            if (row.IsForLockedPosition)
            {
                if (this.Position != null)
                {
                    if (row.LockedPosition != this.Position)
                    {
                        return false;
                    }
                }
            }

            // A locked mix or return row needs a well with no real rows; faked rows, with id zero
            // or less, do not count.
            if (row.IsForMixWell && (row.IsForLockedPosition && !this.IsEmpty && !this.HasOnlyFakedRows))
            {
                return errorReporter.ReportErrorAndReturnFalse(row.RowId, ErrorType.LockCannotPool);
            }

            if (row.IsForReturnWell && (row.IsForLockedPosition && !this.IsEmpty && !this.HasOnlyFakedRows))
            {
                return errorReporter.ReportErrorAndReturnFalse(row.RowId, ErrorType.LockCannotPool);
            }

            // Mix and return rows skip this check and use their own volume rules below.
            if (!row.IsForMixWell && !row.IsForReturnWell && this.AvailableVolume < row.Volume)
            {
                if (!row.IsForLockedPosition)
                {
                    return false;
                }
                return errorReporter.ReportErrorAndReturnFalse(row.RowId, ErrorType.TooLargeVolume);
            }

            // Mix rows draw on AvailableMixVolume, and the reported error tells whether the plate
            // offers mix at all (TotalMixVolume above zero).
            if (row.IsForMixWell && (this.AvailableMixVolume < row.Volume))
            {
                if (!row.IsForLockedPosition)
                {
                    return false;
                }

                return errorReporter.ReportErrorAndReturnFalse(row.RowId, this.SupportsMix ? ErrorType.TooLargeMixVolume : ErrorType.MixNotSupportedInPlate );
            }

            if (row.IsForReturnWell && !this.SupportsReturn)
            {
                return errorReporter.ReportErrorAndReturnFalse(row.RowId, ErrorType.RowNotPlaceable);
            }
            // After DepositionOverheadVolume is taken off, the deposition row's volume must still
            // reach the dead volume: 60 leaves 49, which fails a dead volume of 50. The && reports
            // only for locked requests and returns false either way.
            if (row.IsForReturnWell && row.Row.DepositionRow.GetVolume(errorReporter) - DepositionOverheadVolume < this.DeadVolume)
            {
                return (row.IsForLockedPosition && errorReporter.ReportErrorAndReturnFalse(row.RowId, ErrorType.LockTooLittleVolume));
            }
            // Return rows may also use the dead volume, so the limit is AvailableVolume +
            // DeadVolume, which equals TotalVolume minus the allocated volume.
            if (row.IsForReturnWell && (this.AvailableVolume + this.DeadVolume < row.Volume))
            {
                if (!row.IsForLockedPosition)
                {
                    return false;
                }
                return errorReporter.ReportErrorAndReturnFalse(row.RowId, ErrorType.TooLargeVolume);
            }
            // A request that passed every check above always fits an empty well.
            if (this.IsEmpty)
            {
                return true;
            }

            var errorType = PositioningRow.CanPoolRows(this.GuidingRow, row.Row);
            if (errorType == ErrorType.NoError)
            {
                return true;
            }

            return row.IsForLockedPosition && errorReporter.ReportErrorAndReturnFalse(row.RowId, errorType);
        }

        /// <summary>
        /// True only while at least one placed row belongs to the group.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool HasGroup(PositioningRowGroup group)
        {
            return this.Groups.TryGetValue(group, out int count) && count > 0;
        }

        public bool TryAdd(PositioningRequest row, IErrorReporter errorReporter)
        {
            if (!this.CanAccept(row, errorReporter))
            {
                return false;
            }

            // The first row placed in an empty well becomes the guiding row.
            if (this.Rows.Count <= 0)
            {
                this.GuidingRow = row.Row;
            }

            this.RowsInPriorityOrder.Add(row.Row.Priority, row.Row);
            this.Rows.Add(row.Row, row);
            this.ChangeGroupCount(row.Row.Group, 1);
            // Every request lowers both available volumes, mix or not: a request of 30 on 180
            // normal and 80 mix leaves 150 and 50.
            this.AllocatedVolume += row.Volume;
            this.AvailableMixVolume -= row.Volume;
            this.AvailableVolume -= row.Volume;
            // Lets rows that link to this row as their mix row add a share of this dead volume in
            // GetVolume.
            row.Row.SetDeadVolume(this.DeadVolume);

            if (row.IsForLockedPosition)
            {
                // A locked request pins the well to its position, and later locked requests must
                // match it in CanAccept.
                Position = row.LockedPosition;
                this.LockedRows++;
            }

            if (row.IsForMixWell)
            {
                this.MixWellRows++;
            }

            return true;
        }

        public bool Remove(PositioningRow row)
        {
            // A row that is not in the well leaves all state unchanged.
            if (!this.Rows.TryGetValue(row, out PositioningRequest missingRow))
            {
                return false;
            }

            this.Rows.Remove(row);
            this.RowsInPriorityOrder.Remove(row.Priority, row);
            this.ChangeGroupCount(row.Group, -1);
            this.AllocatedVolume -= missingRow.Volume;
            this.AvailableMixVolume += missingRow.Volume;
            this.AvailableVolume += missingRow.Volume;
            row.SetDeadVolume(0);

            // When the guiding row leaves, the row at RowsInPriorityOrder.MaxValue takes over, or
            // none if the well is now empty.
            if (row == this.GuidingRow)
            {
                if (this.Rows.Count > 0)
                {
                    this.GuidingRow = this.RowsInPriorityOrder.MaxValue;
                }
                else
                {
                    this.GuidingRow = null;
                }
            }

            // The position is released only after the last locked row is gone.
            if (row.HasLockedPosition)
            {
                this.LockedRows--;
                if (this.LockedRows == 0)
                {
                    Position = null;
                }
            }

            if (row.IsMixWellRow)
            {
                this.MixWellRows--;
            }

            return true;
        }

        public void Clear()
        {
            // Resets the dead volume stored on each row before the row map is emptied.
            foreach (var request in this.Rows.Values)
            {
                request.Row.SetDeadVolume(0);
            }

            this.Rows.Clear();
            this.RowsInPriorityOrder.Clear();
            this.Groups.Clear();
            this.AllocatedVolume = 0;
            this.AvailableVolume = this.TotalVolume - this.DeadVolume;
            this.AvailableMixVolume = this.TotalMixVolume - this.DeadVolume;
            this.GuidingRow = null;
            Position = null;
            this.LockedRows = 0;
            this.MixWellRows = 0;
        }

        /// <summary>
        /// Adds change to the group's count and removes the entry when the result is zero. A
        /// negative result means the group was removed more often than it was added, and the method
        /// throws.
        /// </summary>
        private void ChangeGroupCount(PositioningRowGroup group, int change)
        {
            if (!this.Groups.TryGetValue(group, out int current))
            {
                current = 0;
            }

            int newValue = current + change;
            if (newValue == 0)
            {
                this.Groups.Remove(group);
            }
            else
            {
                this.Groups[group] = newValue;
            }

            if (newValue < 0)
            {
                throw new System.Exception("FATAL POSITIONING EXCEPTION: Attempted to remove group which was not present in this well.");
            }
        }

        public override string ToString()
        {
            if (IsEmpty)
            {
                return "Empty well";
            }
            if (Position == null)
            {
                return $"Well with {Rows.Count} unlocked rows";
            }
            return $"Well locked to {Position} with {Rows.Count} rows";
        }
    }
}
