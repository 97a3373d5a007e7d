/*
 * Assigns positioning cycles to vial rows in a hotel of trays, booking vials and writing each
 * placed row's inject position. Position resets every vial, builds per-tray lists of vial rows
 * from the needle layout, then runs the checks enabled by Strictness and returns early when one
 * fails. Cycles with a row locked to a vial are placed before all others. PlaceCycle handles
 * locked rows first and asks Get for the concrete hotel row: the locked one, a poolable one with
 * matching content, or the first unbooked one. Errors gather in one shared list, and placement
 * stops at the first failure.
 */
namespace Solrato.Platform20.Control.Positioning
{
    using Common.Positioning;
    using Common.Positioning.Positions;
    using Common.Positioning.RackPositions;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Position changes the passed hotel's vials and the cycles' rows in place.
    /// </summary>
    public sealed class SimplePositioning : IPositioner
    {

        /// <summary>
        /// Bit flags, so the checks can be combined; NoAdditionalChecks (0) turns both off.
        /// </summary>
        [Flags]
        public enum Strictness
        {
            NoAdditionalChecks = 0,
            PreventSplittingCyclesOverMultipleTrays = 1,
            PreventPoolingOfDifferingSolutionsInLockedPositions = 1 << 1,
            NormalStrictness = PreventSplittingCyclesOverMultipleTrays | PreventPoolingOfDifferingSolutionsInLockedPositions
        }

        /// <summary>
        /// Defaults to NormalStrictness, which enables both checks.
        /// </summary>
        public SimplePositioning(Common.Positioning.RackPositions.MultiNeedle needles) : this(needles, Strictness.NormalStrictness)
        {
        }

        public SimplePositioning(Common.Positioning.RackPositions.MultiNeedle needles, Strictness strictness)
        {
            Needles = needles ??
                      throw new ArgumentNullException(nameof(needles));

            Restrictions = strictness;

        }

        private Common.Positioning.RackPositions.MultiNeedle Needles { get; }

        private Strictness Restrictions { get; }

        #region Implementation of IPositioner

        /// <summary>
        /// Position the content of the plates.
        /// </summary>
        /// <returns>The errors found; empty if all cycles were positioned.</returns>
        /// <param name="cycles">Cycles.</param>
        /// <param name="hotel">Hotel.</param>
        public List<ErrorInfo> Position(List<PositioningCycle> cycles, Hotel hotel, PositioningSettings settings)
        {
            var group = new PositioningGroup("", PositioningGroupType.Default);
            ClearHotel(hotel, group);
            var errors = new List<ErrorInfo>();

            // One list per tray, holding the vial rows of every position in that tray; list i
            // matches hotel.Trays[i], which PlaceCycle relies on when it reads rows and racks by
            // the same index.
            var rows = hotel.Trays.Select(t => t.SelectMany(p => p.GetVialRows(Needles)).ToList()).ToList();

            // Either check returns its errors before anything is placed, though the hotel has
            // already been cleared by then.
            if (Restrictions.HasFlag(Strictness.PreventPoolingOfDifferingSolutionsInLockedPositions))
            {

                if (FindAllLockedPositionsWithMultipleDifferentSolutions(cycles, errors))
                    return errors;
            }
            if (Restrictions.HasFlag(Strictness.PreventSplittingCyclesOverMultipleTrays))
            {
                if (FindCyclesSplitOverMultipleTrays(cycles, errors)) 
                    return errors;
            }

            // Each such cycle goes to the tray of its first vial-locked row; its other locked rows
            // still use their own tray in PlaceCycle.
            foreach (var cycle in cycles.Where(c => c.Rows.Any(r => r.LockedPosition && !r.InjectPosition.IsBottle)))
            {
                var targetTrayIndex = cycle.Rows.First(r => r.LockedPosition && !r.InjectPosition.IsBottle).InjectPosition.HotelPosition.TrayIndex;
                if (!PlaceCycle(cycle, errors, rows, hotel.Trays, targetTrayIndex))
                    return errors;
            }

            // Cycles without a locked vial position, including those locked only to bottles, are placed freely.
            foreach (var cycle in cycles.Where(c => !c.Rows.Any(r => r.LockedPosition && !r.InjectPosition.IsBottle)))
            {
                // Needs more free rows than the cycle has rows, e.g. a 3-row cycle needs at least
                // 4; rows booked earlier in this call count as used.
                var tray = rows.FirstOrDefault(t => t.Count(r => !r.DefiningVial.IsBooked) > cycle.Rows.Count);

                // IndexOf gives -1 when no tray was found, but that value is only used after the
                // null check below.
                var trayIndex = rows.IndexOf(tray);

                if (tray == null)
                {
                    errors.Add(new ErrorInfo("Failed to find place for cycle", ErrorType.CycleNotPlaceable));
                    return errors;
                }


                if (!PlaceCycle(cycle, errors, rows, hotel.Trays, trayIndex))
                    return errors;
            }
            return errors;
        }

        private static void ClearHotel(Hotel hotel, PositioningGroup group)
        {
            // Resets every vial of every position, so bookings, locks and volumes from a previous
            // run don't carry over.
            foreach (var vial in hotel.Trays.SelectMany(t => t).SelectMany(p => p.Vials))
            {
                vial.Group = group;
                vial.IsBooked = false;
                vial.Volume = 0;
                vial.IsLocked = false;
                vial.VialContent = new EmptyPositioningVial();
            }
        }

        private static bool FindCyclesSplitOverMultipleTrays(List<PositioningCycle> cycles, List<ErrorInfo> errors)
        {
            bool errorFound = false;

            // Per cycle, the distinct locked inject positions, without null, bottles and
            // NoViablePosition; a cycle is flagged when they span more than one tray index, adding
            // one error per flagged cycle.
            var lockedSplits =
                cycles.Select(c => c.Rows.Where(r => r.LockedPosition).Select(r => r.InjectPosition).Distinct().Where(r => r != null && !r.IsBottle && r != InjectPosition.NoViablePosition))
                    .Where(r => r.GroupBy(d => d.HotelPosition.TrayIndex).Count() > 1);

            foreach (var split in lockedSplits)
            {
                errors.Add(new ErrorInfo("Cycle has positions locked on multiple plates", ErrorType.CycleNotPlaceable));
                errorFound = true;
            }

            return errorFound;
        }

        private static bool FindAllLockedPositionsWithMultipleDifferentSolutions(List<PositioningCycle> cycles, List<ErrorInfo> errors)
        {
            bool errorState = false;

            // Groups locked rows from all cycles by their shared inject position, so rows from
            // different cycles locked to the same place are compared together.
            var lockedPos = cycles.SelectMany(c => c.Rows).Where(r=>r.LockedPosition).GroupBy(r=>r.InjectPosition)
                .Where(g => g.Key != null && g.Key != InjectPosition.NoViablePosition)
                .ToList();

            foreach (var pos in lockedPos)
            {
                // The compound assignment always evaluates the call, so every group is checked and
                // all errors are collected.
                errorState |= !AssertAllSameContent(pos, errors);
            }
            return errorState;
        }

        #endregion

        private bool PlaceCycle(PositioningCycle cycle, List<ErrorInfo> errors, List<List<VialRow>> rows,
                        List<PositioningTray> racks, int trayIndexForNonLockedRows)
        {
            // Ordering by descending bool puts locked rows first, so their vials are booked before
            // Get hands out unbooked rows to free rows.
            foreach (var rowToPosition in cycle.Rows.OrderByDescending(item => item.LockedPosition))
            {
                // A row locked to a bottle keeps its bottle position and books no vial.
                if (rowToPosition.LockedPosition && rowToPosition.InjectPosition?.IsBottle == true)
                    continue;
                // A locked row uses its own tray index, falling back to the given one when its
                // position has none.
                var trayIndex = rowToPosition.LockedPosition ? rowToPosition.InjectPosition?.HotelPosition?.TrayIndex ?? trayIndexForNonLockedRows : 
                                    trayIndexForNonLockedRows;
                var tray = rows[trayIndex];
                var rack = racks[trayIndex];
                var targetRow = Get(tray, rowToPosition, rack);
                // A row with null Vials means Get found no usable row.
                if (targetRow.Vials == null)
                {
                    errors.Add(new ErrorInfo("Cannot place Row", ErrorType.RowNotPlaceable));
                    return false;
                }

                // Rounds the volume up to a whole unit, e.g. 2.3 becomes 3.
                var divide = (int)Math.Ceiling(rowToPosition.Volume.DoubleValue);
                // Uses the position number, minus one, of the rack holding the target's defining
                // vial, with the defining position; this replaces the row's earlier inject
                // position.
                rowToPosition.InjectPosition = new HotelPosition(trayIndex, rack.First(p => p.PositioningDefiningVials.Contains(targetRow.DefiningVial))
                                                                        .RackPosition - 1, targetRow.DefiningPosition);
                // Vial i of the positioning row is mapped onto vial i of the hotel row.
                for (int i = 0; i < rowToPosition.Vials.Count; i++)
                {
                    var posVial = rowToPosition.Vials[i];
                    var hotelVial = targetRow.Vials[i];

                    hotelVial.IsBooked = true;
                    // An empty vial with MinVolume 10 and divide 3 gets 13; pooling another row of
                    // volume 3 onto it makes 16.
                    hotelVial.Volume = hotelVial.Volume == 0 ? hotelVial.MinVolume + divide : hotelVial.Volume + divide;
                    // The OR keeps a vial locked once any locked row has used it.
                    hotelVial.IsLocked |= rowToPosition.LockedPosition;
                    hotelVial.Group = rowToPosition.Group;
                    hotelVial.VialContent = posVial;
                }
            }

            return true;
        }

        private static VialRow Get(IEnumerable<VialRow> rows, PositioningRow rowToPosition, RackTray racks)
        {
            var row = new VialRow();
            if (rowToPosition.LockedPosition)
            {
                var rackIndex = rowToPosition.InjectPosition.HotelPosition.RackIndex;
                // Counts the rows of the racks before the locked one, e.g. rackIndex 2 after two
                // racks of 8 positions skips 16 rows.
                var skip = racks.Take(rackIndex).Sum(r => r.PositionCount);

                return rows.Skip(skip).FirstOrDefault(r => r.DefiningVial.Position == rowToPosition.InjectPosition.HotelPosition.Position);
            }

            // Pooling needs both flags; a match must hold the same content and have at least the
            // row's volume remaining in its defining vial.
            if (rowToPosition.Group.PoolingAllowed && rowToPosition.Group.PoolingEnabled)
                row = rows.FirstOrDefault(r =>
                    PositioningRow.ContentComparer.Equals(FromPositioning(r), rowToPosition) &&
                    new FixedDecimal(r.DefiningVial.RemainingVolume) >= rowToPosition.Volume);

            // Falls back to the first unbooked row when pooling is off or found nothing.
            if (row.Vials == null)
                row = rows.FirstOrDefault(r => !r.DefiningVial.IsBooked);

            return row;
        }

        private static PositioningRow FromPositioning(VialRow row)
        {
            // Built only so the hotel row's current contents can be compared with ContentComparer.
            var positioningRow = new PositioningRow(0);
            positioningRow.Vials.AddRange(row.Vials.Select(v => v.VialContent));

            return positioningRow;
        }

        private static bool AssertAllSameContent(IEnumerable<PositioningRow> pos, List<ErrorInfo> errors)
        {
            var matches = true;
            var positioningRows = pos.ToList();
            // An empty group passes.
            if (positioningRows.Count <= 0) return true;

            var guiding = positioningRows[0];

            // Every row's SolutionRow must match the first row's.
            if (!positioningRows.All(p => PositioningRow.ContentComparer.Equals(p.SolutionRow, guiding.SolutionRow)))
            {
                errors.Add(new ErrorInfo("Can't pool one or more locked rows", ErrorType.PoolingNotPossible));
                matches = false;
            }

            // For a bottle, each row's used vials must all hold the same content, using the row
            // itself when SolutionRow is null.
            if (guiding.InjectPosition.IsBottle)
            {
                if (!positioningRows.All(p => (p.SolutionRow ?? p).AllUsedVialContentsAreTheSame()))
                {
                    errors.Add(new ErrorInfo("Bottle positioning attempted with different solutions"));
                    matches = false;
                }
            }
            
            return matches;
        }
    }
}
