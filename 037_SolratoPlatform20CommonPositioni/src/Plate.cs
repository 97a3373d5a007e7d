/*
 * Models one plate as a list of row slots and decides which rows fit on it, pool together, get
 * moved out or get rolled back. Each slot is a SimplePositioningRow that can pool several
 * PositioningRows. Slots are taken from the end of _rows through _freeRows, and freed slots are
 * moved to the front, so empty slots always sit at indices 0 through _freeRows. FillActualPlate
 * turns the slots into a Rack: GetRowInPlacementOrder sorts them by direction, group order and
 * locks, and each sorted index maps to a plate column and an interleaved vial offset. The query
 * methods split placed rows by GroupOrder and concentration series. CanPlaceTogether reuses
 * FillActualPlate on a cached rack to measure free space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Common.Positioning
{
    public class Plate
    {
        private readonly int _plateIndex;
        /// <summary>
        /// Shared by every plate; SolutionsPoolable uses it to compare two rows by their eight vial
        /// contents.
        /// </summary>
        private static readonly PositioningRow.PositioningRowVialContentComparer _rowContentComparer = new PositioningRow.PositioningRowVialContentComparer();
        /// <summary>
        /// One slot per plate row position; empty slots come first and filled slots follow.
        /// </summary>
        private List<SimplePositioningRow> _rows;
        /// <summary>
        /// Index of the next slot that AddRowToPlate fills. It starts at the slot count minus one,
        /// drops with each add and rises with each removal; -1 means the plate is full.
        /// </summary>
        private int _freeRows;
        private PositioningSettings _settings;
        /// <summary>
        /// Created on first use and reused by GetLongestPlacementStreak, so repeated checks don't
        /// allocate a new rack.
        /// </summary>
        private Rack _cachedPlacementStreakRack;

        public RackDefinition Definition { get; }

        public Plate(RackDefinition definition, int plateIndex, PositioningSettings settings)
        {
            _settings = settings;
            _plateIndex = plateIndex;
            this.Definition = definition;
            _rows = new List<SimplePositioningRow>();
            // A 96-well plate (RowCount 12) gets one slot per row. Any other RowCount gets two,
            // e.g. 24 rows give 48 slots, which FillActualPlate maps onto two interleaved vial
            // sets.
            int rowCount = definition.RowCount * (Is96Well ? 1 : 2);
            _freeRows = rowCount - 1;
            int deadVolume = DeadVolume;
            int wellVolume = WellVolume;
            for (var i = 0; i < rowCount; i++)
            {
                _rows.Add(new SimplePositioningRow(deadVolume, wellVolume));
            }
        }

        public bool IsMixSupported => Definition.IsMixSupported;
        public int WellVolume => Definition.MaxVialVolume;
        
        public int DeadVolume => Definition.MinVialVolume;
        
        public int MixMaxVolume => Definition.MixMaxVolume;

        public int FillableVolume => WellVolume - DeadVolume;

        public bool PlateFull => _freeRows < 0;

        /// <summary>
        /// Looks for a locked slot row at the same inject position as row and tries to pool into
        /// it; the first match decides the result. False is returned both when nothing matches and
        /// when pooling fails, but only the failure cases add an error to errorHandler.
        /// </summary>
        public bool CheckAndExecutePoolingOfLockedRow(PositioningRow row, FixedDecimal volume, ErrorHandler errorHandler)
        {
            foreach (var simplePositioningRow in _rows)
            {
                foreach (var simplePositioningRowRow in simplePositioningRow.Rows.Where(r => r.LockedPosition))
                {
                    if (simplePositioningRowRow.InjectPosition.Equals(row.InjectPosition))
                    {
                        if (!SolutionsPoolable(simplePositioningRowRow, row))
                        {
                            errorHandler.AddError(row, ErrorType.LockCannotPool);
                            return false;
                        }
                        else if (simplePositioningRow.VolumeLeft >= volume)
                        {
                            simplePositioningRow.AddRow(row, volume);
                            return true;
                        }
                        else
                        {
                            errorHandler.AddError(row, ErrorType.LockTooLittleVolume);
                            return false;
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Two rows pool only if they share the same group object and the content comparer finds
        /// all eight of their vials equal.
        /// </summary>
        private static bool SolutionsPoolable(PositioningRow destRow, PositioningRow sourceRow)
        {
            if (destRow.Group != sourceRow.Group) return false;
            return _rowContentComparer.Equals(destRow, sourceRow);
        }

        /// <summary>
        /// Precondition: PlateFull is false, since at _freeRows -1 the list indexer throws. Mix
        /// rows also record which plate holds their mix well.
        /// </summary>
        public void AddRowToPlate(PositioningRow row, FixedDecimal volume)
        {
            if (row.PositionRowType == PositionRowType.MixPosition)
            {
                row.MixWellPlateIndex = _plateIndex;
            }
            _rows[_freeRows--].AddRow(row, volume);
        }
        /// <summary>
        /// Picks the slot to displace first: an unlocked slot with the highest GroupOrder, then one
        /// that is empty or predip, then the highest MinimumCycle. Only slots that are not mix
        /// (unless mixMoveAllowed) and hold at most targetVolume qualify.
        /// </summary>
        public SimplePositioningRow GetMostMovableRow(PositioningRow rowToInsert, bool mixMoveAllowed, int targetVolume)
        {
            var movableRow = _rows.Where(r=> !r.HasLockedRow)
                .OrderByDescending(r => GroupOrder(r.Group))
                .ThenByDescending(r => r.IsEmpty || r.IsPredip)
                .ThenByDescending(r => r.MinimumCycle)
                .FirstOrDefault(r => (!r.IsMix || mixMoveAllowed) && r.OccupiedVolume <= (FixedDecimal)targetVolume
            );
            // With no row to insert, the candidate is returned as is.
            if (movableRow == null || rowToInsert == null) return movableRow;
            // A candidate is only displaced by a row with a strictly smaller GroupOrder. For
            // example, inserting a row of order 2 over a candidate of order 3 returns the
            // candidate, while order 3 over order 3 returns null.
            return GroupOrder(rowToInsert.Group) >= GroupOrder(movableRow.Group) ? null : movableRow;
        }

        public int GroupOrder(PositioningGroup group)
        {
            return _settings.GetGroupOrder(group);
        }

        /// <summary>
        /// Clears the slot and moves it to index 0 so empty slots stay in front. For example, with
        /// 12 slots and slots 9 to 11 used, freeing slot 10 leaves used slots at 10 and 11 and
        /// _freeRows at 9. The slot is expected to be a used one, since _freeRows is incremented
        /// unconditionally.
        /// </summary>
        public void RemovePlateRow(SimplePositioningRow row)
        {
            row.Clear();
            _rows.Remove(row);
            _rows.Insert(0, row);
            _freeRows++;
        }
        /// <summary>
        /// Pools into the first non-empty slot that has enough room and whose first row matches
        /// sourceRow. Returns false without changes if pooling is disallowed or no slot fits.
        /// </summary>
        public bool PoolIntoExistingRowIfApplicable(bool poolingAllowed, PositioningRow sourceRow, FixedDecimal volume)
        {
            if (!poolingAllowed) return false;
            foreach (var targetRow in _rows.Where(r => !r.IsEmpty))
            {
                if (targetRow.VolumeLeft >= volume && SolutionsPoolable(targetRow.Rows[0], sourceRow))
                {
                    targetRow.AddRow(sourceRow, volume);
                    return true;
                }
            }
            return false;
        }

        public void RollbackRows(IEnumerable<PositioningRow> cycle, Func<PositioningRow, FixedDecimal> effectiveVolume)
        {
            // Ids go into a set so each membership check takes constant time.
            var cycleIds = new HashSet<int>(cycle.Select(r => r.PositioningId));
            var rowsToRemove = new List<SimplePositioningRow>();
            foreach (var plateRow in _rows)
            {
                // Matches are gathered first so the slot's rows are not modified while they are
                // being enumerated.
                var rows = new List<PositioningRow>();
                foreach (var row in plateRow.Rows)
                {
                    if (cycleIds.Contains(row.PositioningId))
                    {
                        rows.Add(row);
                    }
                }
                foreach (var row in rows)
                {
                    plateRow.RemoveRow(row, effectiveVolume(row));
                }
                // Only slots that lost rows in this rollback and ended up empty are freed; slots
                // that were already empty are left alone.
                if (rows.Count > 0 && plateRow.IsEmpty)
                {
                    rowsToRemove.Add(plateRow);
                }
            }
            // Freeing is deferred because RemovePlateRow reorders _rows, which the loop above
            // enumerates.
            foreach (var row in rowsToRemove)
            {
                RemovePlateRow(row);
            }
        }
        public void RollbackRow(PositioningRow row, FixedDecimal volume)
        {
            // SingleOrDefault throws if two slots hold the same PositioningId. If no slot holds
            // it, the call does nothing.
            SimplePositioningRow simplePositioningRow = _rows.SingleOrDefault(r => r.Rows.Any(rr => rr.PositioningId == row.PositioningId));
            if (simplePositioningRow == null) return;
            simplePositioningRow.RemoveRow(row, volume);
            if (simplePositioningRow.IsEmpty)
            {
                RemovePlateRow(simplePositioningRow);
            }
        }

        /// <summary>
        /// Using int.MaxValue as the limit means no group is skipped, since no GroupOrder can
        /// exceed it.
        /// </summary>
        public void FillActualPlate(Rack destPlate, int trayIndex, int plateIndex)
        {
            FillActualPlate(destPlate, trayIndex, plateIndex, int.MaxValue);
        }

        /// <summary>
        /// Writes every slot into destPlate in placement order and gives the unlocked rows their
        /// inject positions. A slot whose GroupOrder exceeds ignoreLowerPrioThan and that has no
        /// locked row is written as empty. Both branches write all eight cells of each sorted
        /// index, so a reused rack keeps no old values in those cells.
        /// </summary>
        public void FillActualPlate(Rack destPlate, int trayIndex, int plateIndex, int ignoreLowerPrioThan)
        {
            int deadVolume = DeadVolume;
            EmptyPositioningVial dummyVial = new EmptyPositioningVial();
            List<SimplePositioningRow> rowInPlacementOrder = GetRowInPlacementOrder();
            for (int i = 0; i < _rows.Count; i++)
            {
                SimplePositioningRow simpleRow = rowInPlacementOrder[i];
                // Sorted indices 0 to 23 use offset 0; indices of 24 and above reuse columns 0 to
                // 23 with offset 1. For example, on a 384-well plate index 30 goes to column 6 and
                // vial indices 1, 3, …, 15, while index 5 goes to column 5 and vial indices 0, 2,
                // …, 14.
                int plateColumn = ConvertRowIndex(i);
                foreach (var item in simpleRow.Rows.Where(r => !r.LockedPosition))
                {
                    // This overwrites the inject position of every unlocked row, also when
                    // GetLongestPlacementStreak calls it with tray 0 and plate 0.
                    item.InjectPosition = new InjectPosition(new HotelPosition(trayIndex, plateIndex, plateColumn, i < 24 ? 0 : 1));
                }

                var rowIsPlacedInPlate = simpleRow.Rows.Count > 0;
                var rowNeedsToBeSkipped = GroupOrder(simpleRow.Group) > ignoreLowerPrioThan && !simpleRow.Rows.Any(r => r.LockedPosition);
                for (var j = 0; j < 8; j++)
                {
                    var vialIndex = j * (Is96Well ? 1 : 2) + (i < 24 ? 0 : 1);
                    Vial vial = destPlate.Grid[plateColumn, vialIndex];

                    if (!rowIsPlacedInPlate || rowNeedsToBeSkipped)
                    {
                        vial.VialContent = dummyVial;
                        vial.Group = simpleRow.Group;
                        vial.Volume = 0;
                        vial.IsBooked = false;
                        vial.IsLocked = false;
                    }
                    else
                    {
                        vial.VialContent = simpleRow.Rows[0].Vials[j];
                        vial.Group = simpleRow.Group;
                        // Volume is the pooled occupied volume plus dead volume, rounded up; 12.5
                        // occupied plus 10 dead gives 23.
                        vial.Volume = (int)Math.Ceiling((simpleRow.OccupiedVolume + (FixedDecimal)deadVolume).DoubleValue);
                        vial.IsBooked = true;
                        vial.IsLocked = simpleRow.HasLockedRow;
                    }
                }
            }
        }
        /// <summary>
        /// Bottom-direction slots are sorted by GroupOrder, then empty or predip, then lowest
        /// concentration series, then MinimumCycle, all descending, and the result is reversed.
        /// Top-direction slots keep the descending order and follow them. Locked slots are then
        /// taken out and reinserted at the index their locked position maps to.
        /// </summary>
        private List<SimplePositioningRow> GetRowInPlacementOrder()
        {
            List<SimplePositioningRow> result = _rows
                .Where(r => r.Group.PositioningDirection == PositioningDirection.BottomLeft ||
                            r.Group.PositioningDirection == PositioningDirection.BottomRight)
                .OrderByDescending(r => GroupOrder(r.Group))
                .ThenByDescending(r => r.IsEmpty || r.IsPredip)
                .ThenByDescending(r => r.Rows.Min(row => row.ConcentrationSeries))
                .ThenByDescending(r => r.MinimumCycle)
                .Reverse()
                .ToList();

            List<SimplePositioningRow> additionalForTopLeft = _rows
                .Where(r => r.Group.PositioningDirection == PositioningDirection.TopLeft || r.Group.PositioningDirection == PositioningDirection.TopRight)
                .OrderByDescending(r => GroupOrder(r.Group))
                .ThenByDescending(r => r.IsEmpty || r.IsPredip)
                .ThenByDescending(r => r.Rows.Min(row => row.ConcentrationSeries))
                .ThenByDescending(r => r.MinimumCycle)
                .ToList();

            result.AddRange(additionalForTopLeft);

            // Move locked to first place corresponding its position
            List<SimplePositioningRow> lockedMoved = result.FindAll(r => !r.HasLockedRow);
            // Sorting by target index first means each later insert lands after the earlier ones,
            // so locked rows already placed are not shifted. For example, a lock at Row 3, Column
            // 1 gives index 27, which FillActualPlate maps back to column 3 with offset 1.
            foreach (var lockedRow in result.Where(r => r.HasLockedRow).OrderBy(r => InsertIndex(r.Rows.FirstOrDefault(lr => lr.LockedPosition)?.InjectPosition.HotelPosition.Position)).ToList())
            {
                int position = InsertIndex(lockedRow.Rows.FirstOrDefault(r => r.LockedPosition).InjectPosition.HotelPosition.Position);
                // A target past the end is appended, so that row can end up at a different index
                // than its lock.
                if (position < lockedMoved.Count)
                {
                    lockedMoved.Insert(position, lockedRow);
                }
                else
                {
                    lockedMoved.Add(lockedRow);
                }
            }

            return lockedMoved;
        }

        /// <summary>
        /// Only a RowCount of 12 counts as 96-well; every other count uses the doubled, interleaved
        /// layout.
        /// </summary>
        public bool Is96Well => Definition.RowCount == 12;

        private static int ConvertRowIndex(int sourceRowIndex)
        {
            return sourceRowIndex < 24 ? sourceRowIndex : sourceRowIndex - 24;
        }
        
        /// <summary>
        /// This is the inverse of the FillActualPlate mapping: column 0 gives Row, and any other
        /// column gives Row + 24.
        /// </summary>
        private static int InsertIndex(VialPosition position)
        {
            return position.Row + (position.Column == 0 ? 0 : 24);
        }

        /// <summary>
        /// Returns a list with all concentration series that are already placed in this plate.
        /// </summary>
        public List<int> GetPlacedConcentrationSeries()
        {
            return _rows
                .SelectMany(simplePositioningRow => simplePositioningRow.Rows, (simplePositioningRow, positioningRow) => positioningRow.ConcentrationSeries)
                .Where(i => i != null)
                .Select(i => i.Value)
                .Distinct().ToList();
        }

        /// <summary>
        /// Determines if there are any rows in this plate which are locked and part of a concentration series.
        /// </summary>
        /// <param name="seriesNumber">Series number to check for.</param>
        public bool HasLockedRowWithConcentrationSeries(int seriesNumber)
        {
            return _rows.Any(simplePositioningRow => simplePositioningRow.Rows.Any(positioningRow => positioningRow.ConcentrationSeries == seriesNumber && positioningRow.LockedPosition));
        }

        public List<PositioningRow> ListUnlockedRowsThatArePartOfConcentrationSeries(int seriesNumber)
        {
            return _rows
                .SelectMany(simplePositioningRow => simplePositioningRow.Rows,
                    (simplePositioningRow, positioningRow) => new {simplePositioningRow, positioningRow})
                .Where(a => a.positioningRow.ConcentrationSeries == seriesNumber && !a.positioningRow.LockedPosition)
                .Select(a => a.positioningRow).ToList();
        }
        public List<PositioningRow> ListRowsThatArePartOfConcentrationSeries(int seriesNumber)
        {
            return _rows
                .SelectMany(simplePositioningRow => simplePositioningRow.Rows,
                    (simplePositioningRow, positioningRow) => new {simplePositioningRow, positioningRow})
                .Where(a => a.positioningRow.ConcentrationSeries == seriesNumber)
                .Select(a => a.positioningRow).ToList();
        }
        
        /// <summary>
        /// Returns a list of rows that has a priority equal to or higher then the given one.
        /// When lastPrioLevel is 0, rows that are locked, in a cycle with a locked row
        /// or part of a concentration series are always included.
        /// </summary>
        /// <param name="concentrationSeriesPrio">The concentration series priority use as basis.</param>
        /// <param name="lastPrioLevel">0 if no simulation should be run for a certain priority level.</param>
        /// <returns>A list with all rows in the plate with an equal or higher priority level then the given one.</returns>
        public IEnumerable<PositioningRow> GetPlacedHighPrioRows(int concentrationSeriesPrio, int lastPrioLevel)
        {
            var result = new List<PositioningRow>();
            foreach (SimplePositioningRow plateRow in _rows.Where(r => !r.IsEmpty))
            {
                // Skip if groupOrder higher than or equal to concentration series
                // however give rows with concentration series prio always if simulation is a cycle simulation.
                if (!(plateRow.HasLockedRow || plateRow.HasRowInCycleWithLockedRow || plateRow.Rows.Any(r => r.ConcentrationSeries != null)) || lastPrioLevel != 0)
                {
                    // Other slots are kept only when lastPrioLevel <= GroupOrder <
                    // concentrationSeriesPrio. For example, with 5 and 2, order 3 is kept and
                    // orders 1 and 5 are skipped.
                    if (GroupOrder(plateRow.Group) >= concentrationSeriesPrio || GroupOrder(plateRow.Group) < lastPrioLevel) continue;
                }
                result.AddRange(plateRow.Rows);
            }

            return result;
        }
        
        /// <summary>
        /// Returns a list of rows that has a lower priority then the given one.
        /// </summary>
        /// <param name="concentrationSeriesPrio">The concentration series priority use as basis.</param>
        /// <returns>A list with all rows in the plate with an lower priority level then the given one.
        /// Plate rows that hold concentration series rows are left out.</returns>
        public IEnumerable<PositioningRow> GetPlacedLowPrioRows(int concentrationSeriesPrio, List<PositioningRow> concentrationSeries)
        {
            var result = new List<PositioningRow>();
            foreach (SimplePositioningRow plateRow in _rows)
            {
                // Skip if priority is higher or equal to concentration series
                if (plateRow.HasLockedRow || !(GroupOrder(plateRow.Group) >= concentrationSeriesPrio)) continue;
                // Group rows should always be all available. Don't check if they are used to construct conc series
                if (plateRow.Rows.All(r => r.ConcentrationSeries == null))
                {
                    // Only unlocked slots with GroupOrder >= concentrationSeriesPrio reach this
                    // point. A slot holding any series row is left out entirely, and rows already
                    // in concentrationSeries are filtered out of the rest.
                    result.AddRange(plateRow.Rows.Where(r => !concentrationSeries.Contains(r)));
                }
                
            }
            return result;
        }
        

        /// <summary>
        /// Fills the cached rack with slots above prio shown as free, then returns the longest run
        /// of unbooked cells across Grid[row, column] for each row of each column. The run carries
        /// over from one column into the next. For example, on a 96-well plate with rows 0 to 3 and
        /// row 9 booked, rows 4 to 8 give a run of 5.
        /// </summary>
        private int GetLongestPlacementStreak(int prio)
        {
            if (_cachedPlacementStreakRack == null)
            {
                _cachedPlacementStreakRack = new Rack(Definition);
            }
            Rack placementPlate = _cachedPlacementStreakRack;
            FillActualPlate(placementPlate, 0, 0, prio);
            
            int longestFreeStack = 0;
            int currentFreeStack = 0;
            for (var column = 0; column < (Is96Well ? 1 : 2); column++)
            {
                for (var row = 0; row < Definition.RowCount; row++)
                {
                    if (!placementPlate.Grid[row, column].IsBooked)
                    {
                        currentFreeStack++;
                        if (currentFreeStack > longestFreeStack) longestFreeStack = currentFreeStack;
                    }
                    else
                    {
                        currentFreeStack = 0;
                    }
                }
            }

            return longestFreeStack;
        }

        /// <summary>
        /// Rows fit together if there is a free run at least as long as their count. Unlocked slots
        /// with a GroupOrder above the rows' highest order count as free, so three rows of maximum
        /// order 4 fit if order-5 slots leave a run of 3 or more. An empty list always fits.
        /// </summary>
        public bool CanPlaceTogether(List<PositioningRow> rows)
        {
            if (rows.Count <= 0) return true;
            var highestPrio = rows.Max(r => GroupOrder(r.Group));
            var longestGap = GetLongestPlacementStreak(highestPrio);
            return rows.Count <= longestGap;
        }

        public List<PositioningRow> GetAllPlacedRows()
        {
            return _rows.SelectMany(r => r.Rows).ToList();
        }

        /// <summary>
        /// The copy gets new slot objects from ShallowCopy and the same _freeRows, and starts
        /// without a cached rack.
        /// </summary>
        internal Plate CreateShallowCopyForTest()
        {
            return new Plate(Definition, _plateIndex, _settings)
                {_rows = _rows.Select(r => r.ShallowCopy()).ToList(), _freeRows = _freeRows};
        }
    }
}
