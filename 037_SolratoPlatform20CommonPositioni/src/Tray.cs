/*
 * Lays out positioning rows across a two-plate tray, left plate at index 0 and right at 1, so 1 -
 * index names the other plate. A row goes to the custom reagent bottle when its used vials all
 * hold the reagent content; otherwise it goes to a start plate chosen by locked rack, plate
 * affinity or positioning direction. There it pools into an existing row where allowed or is added
 * as a new row, and a full plate can push an already placed unlocked row to the other plate. Trial
 * placements run on a shallow copy, and failed attempts are undone through RollBackRows.
 * Concentration series are first tested by CanThisConcentrationSeriesFit, then placed by
 * PlaceConcentrationSeries using its per-series plate choices.
 */
namespace Solrato.Platform20.Common.Positioning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.Positioning.Positions;
    using Solrato.Platform20.Common.Positioning.RackPositions;

    public class Tray
    {
        /// <summary>
        /// Passed as plate affinity to mean no forced plate, so the start plate comes from the
        /// group's positioning direction.
        /// </summary>
        public const int NoPlateAffinity = -1;

        /// <summary>
        /// Holds the left and right plate in that order, at index 0 and 1.
        /// </summary>
        private List<Plate> _plates;

        private CustomReagent _customReagent;

        private PositioningSettings _settings;

		/// <summary>
		/// Wraps each rack definition in a Plate with its index, 0 for the left and 1 for the
		/// right.
		/// </summary>
		public Tray(RackPositions.RackDefinition leftPlateDefinition, RackPositions.RackDefinition rightPlateDefinition, CustomReagent customReagent, PositioningSettings settings)
            : this(new Plate(leftPlateDefinition, 0, settings), new Plate(rightPlateDefinition, 1, settings), customReagent, settings)
        {
        }

        private Tray(Plate leftPlate, Plate rightPlate, CustomReagent customReagent, PositioningSettings settings)
        {
            this._customReagent = customReagent;
            this._settings = settings;
            this._plates = new List<Plate> { leftPlate, rightPlate };
        }

        public List<Plate> Plates => this._plates;

        public bool PlaceLockedRowsInCycle(PositioningCycle cycle, ErrorHandler errorHandler)
        {
            bool success = true;
            // Sorting on the inequality puts MixPosition rows (false) before all others (true), so
            // mix rows take mix-capable wells first; OrderBy is stable, so the other rows keep
            // their cycle order.
            foreach (PositioningRow row in cycle.Rows.OrderBy(r => r.PositionRowType != PositionRowType.MixPosition))
            {
                // A failure does not end the loop, so every locked row is tried and each failing
                // row can add its own error.
                if (row.LockedPosition && !this.PlaceLockedRow(errorHandler, row))
                {
                    success = false;
                }
            }

            return success;
        }

        public bool PlaceUnlockedRowsInCycleWithLockedRows(PositioningCycle cycle, ErrorHandler errorHandler, bool testTray)
        {
            return this.PlaceUnlockedRowsInCycleWithLockedRows(cycle, errorHandler, testTray, null);
        }

        public bool PlaceUnlockedRowsInCycleWithLockedRows(PositioningCycle cycle, ErrorHandler errorHandler, bool testTray, ConcentrationSeriesCompilation concentrationSeries)
        {
            bool success = true;
            foreach (PositioningRow row in cycle.Rows.OrderBy(r => r.PositionRowType != PositionRowType.MixPosition))
            {
                if (!row.LockedPosition)
                {
                    // Placed with full tray utilization, so the row may swap plates or push an
                    // unlocked row aside; the compilation records which rows were pushed.
                    if (!this.PlaceUnlockedRowAndRememberMovedRows(row, true, concentrationSeries))
                    {
                        success = false;
                        // In a test run a failing row is left as it is; a real run records a mix
                        // or volume error and marks the row with no viable position.
                        if (!testTray)
                        {
                            errorHandler.AddError(row, row.PositionRowType == PositionRowType.MixPosition ? ErrorType.MixDidNotFit : ErrorType.NoLargeEnoughPositions);
                            row.InjectPosition = new InjectPosition(Bottle.NoViablePosition);
                        }
                    }
                    else
                    {
                        row.InCycleWithLockedPosition = true;
                    }
                }
            }

            return success;
        }

        private bool PlaceInReagentBottleIfApplicable(PositioningRow row)
        {
            // Mix rows and rows with no used channel never go into the reagent bottle.
            if (row.PositionRowType == PositionRowType.MixPosition)
            {
                return false;
            }

            if (!row.Vials.Any(x => x.IsChannelUsed))
            {
                return false;
            }

            // Only the used-channel vials must match the reagent content; the row then takes the
            // reagent position, stops being locked, and its volume is added once per vial in the
            // row, e.g. volume 10 with 3 vials adds 30.
            if (row.Vials.Where(x => x.IsChannelUsed).All(v => v.Equals(this._customReagent.Content)))
            {
                row.InjectPosition = this._customReagent.Position;
                row.LockedPosition = false;
                this._customReagent.Volume += row.Volume * row.Vials.Count();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool PlaceUnlockedCycle(PositioningCycle cycle, bool maxTrayUtilization)
        {
            // A dry run on a shallow copy comes first, so a cycle that does not fully fit leaves
            // the real tray untouched.
            Tray testTray = this.CreateShallowCopyForTest();

            foreach (PositioningRow row in cycle.Rows.OrderBy(r => r.PositionRowType != PositionRowType.MixPosition))
            {
                if (!testTray.PlaceUnlockedRow(row, maxTrayUtilization))
                {
                    return false;
                }
            }

            // Real placement of the same rows; if it still fails partway, every row of the cycle
            // is rolled back so that none stays placed.
            foreach (PositioningRow row in cycle.Rows.OrderBy(r => r.PositionRowType != PositionRowType.MixPosition))
            {
                if (!this.PlaceUnlockedRow(row, maxTrayUtilization))
                {
                    this.RollBackRows(cycle.Rows);
                    return false;
                }
            }

            return true;
        }

        public void ReplaceRowsMovedByPartialyPlacedConcentrationSeries(ConcentrationSeriesCompilation concentrationSeries)
        {
            // Takes each placed series number, keeps the series still treated as concentration
            // series, and collects the rows they pushed aside when they were positioned.
            IEnumerable<PositioningRow> rows = GetPlacedConcentrationSeries()
                .Select(i => concentrationSeries.GetSeries(i))
                .Where(s => s.StillTreatedAsConcentrationSeries)
                .SelectMany(c => c.MovedRowsWhenPositioned);

            foreach (var row in rows)
            {
                // Each pushed row is removed from the plate that holds it and placed again from
                // the start with full utilization; the result of the new placement is ignored.
                RollBackRow(row);
                PlaceUnlockedRow(row, true);
            }
        }

        internal void RollBackRows(IEnumerable<PositioningRow> rows)
        {
            foreach (Plate plate in this._plates)
            {
                // Each plate gets GetVolume so it can work out each row's volume itself while
                // undoing it.
                plate.RollbackRows(rows, this.GetVolume);
            }
        }

        private void RollBackRow(PositioningRow row)
        {
            // The volume is computed once and handed to both plates, since the row is removed from
            // whichever plate holds it.
            FixedDecimal volume = this.GetVolume(row);
            foreach (Plate plate in this._plates)
            {
                plate.RollbackRow(row, volume);
            }
        }

        private bool PlaceUnlockedRow(PositioningRow row, bool maxTrayUtilization)
        {
            return this.PlaceUnlockedRowAndRememberMovedRows(row, maxTrayUtilization, null);
        }

        private bool PlaceUnlockedRowAndRememberMovedRows(PositioningRow row, bool maxTrayUtilization, ConcentrationSeriesCompilation concentrationSeries)
        {
            return this.PlaceUnlockedRow(row, maxTrayUtilization, concentrationSeries, NoPlateAffinity);
        }

        private bool PlaceUnlockedRow(PositioningRow row, bool maxTrayUtilization, ConcentrationSeriesCompilation concentrationSeries, int plateAffinity)
        {
            if (this.PlaceInReagentBottleIfApplicable(row))
            {
                return true;
            }

            bool checkMixVolumeAndEligibility = false;
            // An affinity forces the plate; otherwise left-side directions start on plate 0 and
            // the rest on plate 1.
            int plateIndex = plateAffinity == NoPlateAffinity ? GetStartingPlateIndex(row.Group.PositioningDirection) : plateAffinity;
            FixedDecimal volume = GetVolume(row);
            // If the start plate cannot take this volume or mix, the other plate is tried only
            // under full utilization, and the flag then records that the row has already swapped
            // plates.
            if (!this.CheckMixVolumeAndEligability(null, row, plateIndex, volume))
            {
                //swap
                if (!maxTrayUtilization)
                {
                    return false;
                }

                plateIndex = 1 - plateIndex;
                if (!this.CheckMixVolumeAndEligability(null, row, plateIndex, volume))
                {
                    return false;
                }

                checkMixVolumeAndEligibility = true;
            }

            // Pooling into a matching existing row needs no new row, so it is tried before adding
            // one.
            if (this._plates[plateIndex].PoolIntoExistingRowIfApplicable(row.Group.PoolingAllowed, row, volume))
            {
                return true;
            }

            // Without a swap, the other plate may also take the row by pooling; after a swap the
            // first plate was already ruled out by its limits.
            if (!checkMixVolumeAndEligibility && this._plates[1 - plateIndex].PoolIntoExistingRowIfApplicable(row.Group.PoolingAllowed, row, volume))
            {
                return true;
            }

            // A plate with room simply receives a new row.
            if (!this._plates[plateIndex].PlateFull)
            {
                this._plates[plateIndex].AddRowToPlate(row, volume);
                return true;
            }

            // Pushing rows aside is only allowed when the row has not swapped and full utilization
            // is on.
            if (checkMixVolumeAndEligibility || !maxTrayUtilization)
            {
                return false;
            }

            // Frees space by moving a placed unlocked row from this plate to the other, then adds
            // the new row here.
            if (this.MovePlacedButUnlockedRow(row, plateIndex, concentrationSeries))
            {
                this._plates[plateIndex].AddRowToPlate(row, volume);
                return true;
            }

            // Last resort is the other plate: pooling first, then a new row, but only if that
            // plate's volume and mix limits admit the row.
            plateIndex = 1 - plateIndex;
            if (!this._plates[plateIndex].PlateFull)
            {
                //Try pooling into existing rows
                if (this._plates[plateIndex].PoolIntoExistingRowIfApplicable(row.Group.PoolingAllowed, row, volume))
                {
                    return true;
                }

                if (!this.CheckMixVolumeAndEligability(null, row, plateIndex, volume))
                {
                    return false;
                }

                this._plates[plateIndex].AddRowToPlate(row, volume);
                return true;
            }

            return false;
        }

        private bool PlaceLockedRow(ErrorHandler errorHandler, PositioningRow row)
        {
            if (this.PlaceInReagentBottleIfApplicable(row))
            {
                return true;
            }

            // A locked row keeps the plate given by its inject position's rack index, and volume
            // or mix problems are reported through the handler.
            int plateIndex = row.InjectPosition.HotelPosition.RackIndex;
            FixedDecimal volume = this.GetVolume(row);
            if (!this.CheckMixVolumeAndEligability(errorHandler, row, plateIndex, volume))
            {
                return false;
            }

            if (this._plates[plateIndex].CheckAndExecutePoolingOfLockedRow(row, volume, errorHandler))
            {
                return true;
            }

            // If pooling did not happen but the row carries an error, placement stops without
            // adding a new row.
            if (row.Error != null)
            {
                return false;
            }

            // On a full plate an unlocked row is pushed to the other plate to make room; no series
            // is tracked for it and the error is not tied to a row.
            if (this._plates[plateIndex].PlateFull)
            {
                if (!this.MovePlacedButUnlockedRow(null, plateIndex, null))
                {
                    errorHandler.AddError(null, ErrorType.NoLargeEnoughPositions);
                    return false;
                }
            }

            this._plates[plateIndex].AddRowToPlate(row, volume);
            return true;
        }

        public FixedDecimal GetVolume(PositioningRow row)
        {
            FixedDecimal volume = row.Volume;

            // Mix rows of injection or mix-solution type add the share of the mix well plate's
            // dead volume given by MixRatio in percent, e.g. volume 50, dead volume 20 and ratio
            // 25 give 50 + 20 * 25 / 100 = 55.
            if (row.IsMix)
            {
                // in case of mix icons the dead volumes will be subtracted from the wells while the injected volume won't be added back instead        
                if (row.PositionRowType == PositionRowType.Injection || row.PositionRowType == PositionRowType.MixSolution)
                {
                    volume += this._plates[row.MixWellRow.MixWellPlateIndex].DeadVolume * row.MixRatio / 100;
                }
            }

            return volume;
        }

        private bool CheckMixVolumeAndEligability(ErrorHandler errorHandler, PositioningRow row, int plateIndex, FixedDecimal volume)
        {
            // Mix positions need a mix-capable plate and must fit within MixMaxVolume less dead
            // volume; other rows must fit within WellVolume less dead volume, e.g. well 200 and
            // dead volume 20 admit up to 180. A null errorHandler makes this a silent check.
            if (row.PositionRowType == PositionRowType.MixPosition)
            {
                Plate plate = this._plates[plateIndex];
                if (!plate.IsMixSupported)
                {
                    errorHandler?.AddError(row, ErrorType.MixError);
                    return false;
                }

                if (volume > plate.MixMaxVolume - plate.DeadVolume)
                {
                    errorHandler?.AddError(row, ErrorType.TooLargeMixVolume);
                    return false;
                }
            }
            else
            {
                if (volume > this._plates[plateIndex].WellVolume - this._plates[plateIndex].DeadVolume)
                {
                    errorHandler?.AddError(row, ErrorType.TooLargeVolume);
                    return false;
                }
            }

            return true;
        }

        private static int GetStartingPlateIndex(PositioningDirection positioningDirection)
        {
            return positioningDirection == PositioningDirection.BottomLeft || positioningDirection == PositioningDirection.TopLeft ? 0 : 1;
        }

        private bool MovePlacedButUnlockedRow(PositioningRow row, int sourcePlateIndex, ConcentrationSeriesCompilation concentrationSeries)
        {
            // Rows are always moved to the other plate, which must still have room for a new row.
            int destPlateIndex = 1 - sourcePlateIndex;
            if (this._plates[destPlateIndex].PlateFull)
            {
                return false;
            }

            // The source plate picks the row to move, given whether the destination supports mix
            // and how much it can still hold; null means no row qualifies.
            SimplePositioningRow movedRow = this._plates[sourcePlateIndex].GetMostMovableRow(row, this._plates[destPlateIndex].IsMixSupported, this._plates[destPlateIndex].FillableVolume);
            if (movedRow == null)
            {
                return false;
            }

            // When the incoming row belongs to a concentration series, each moved row is recorded
            // against that series so ReplaceRowsMovedByPartialyPlacedConcentrationSeries can place
            // it again later.
            if (row != null && row.ConcentrationSeries != null && concentrationSeries != null)
            {
                foreach (PositioningRow r in movedRow.Rows)
                {
                    concentrationSeries.AddMovedRow(row.ConcentrationSeries.Value, r);
                }
            }

            // Each moved row is pooled on the destination where possible, otherwise added, and
            // only then removed from the source.
            foreach (PositioningRow r in movedRow.Rows)
            {
                FixedDecimal rowVolume = this.GetVolume(r);
                if (!this._plates[destPlateIndex].PoolIntoExistingRowIfApplicable(r.Group.PoolingAllowed, r, rowVolume))
                {
                    this._plates[destPlateIndex].AddRowToPlate(r, rowVolume);
                }
            }

            this._plates[sourcePlateIndex].RemovePlateRow(movedRow);
            return true;
        }

        public void FillActualHotel(PositioningTray positioningTray, int trayIndex)
        {
            // Rack i of the positioning tray is filled from plate i.
            for (int i = 0; i < positioningTray.Count; i++)
            {
                Rack rack = positioningTray[i];
                this._plates[i].FillActualPlate(rack, trayIndex, i);
            }
        }

        public List<int> GetPlacedConcentrationSeries()
        {
            List<int> retVal = new List<int>();
            foreach (Plate plate in this._plates)
            {
                retVal.AddRange(plate.GetPlacedConcentrationSeries());
            }

            // Sorting and then Distinct gives ascending unique series numbers, e.g. 3, 1, 3
            // becomes 1, 3.
            retVal.Sort();
            return retVal.Distinct().ToList();
        }

        public List<bool> CanThisConcentrationSeriesFit(List<int> seriesNumbers, List<PositioningCycle> concentrationSeriesCycleList)
        {
            List<bool> preferedPlateList = new List<bool>();
            // A series with a locked row is pinned to that row's plate and may not switch plates.
            List<bool> preferredPlateListLocked = seriesNumbers.Select(i => false).ToList();
            List<int> suggestedPlatesIndexes = seriesNumbers.Select(ConcentrationSeriesLockedToPlateNumber).ToList();

            var allRows = new List<List<PositioningRow>>();
            var groupOrderList = new List<int>();
            for (int i = 0; i < seriesNumbers.Count; i++)
            {
                int seriesNumber = seriesNumbers[i];

                var unlockedRowsThatArePartOfConcentrationSeries = this.ListUnlockedRowsThatArePartOfConcentrationSeries(seriesNumber);
                allRows.Add(unlockedRowsThatArePartOfConcentrationSeries);
                allRows[i].AddRange(GetConcentrationSeriesRowsFromCycleList(seriesNumber, concentrationSeriesCycleList));

                // Without a locked row, the suggested plate comes from the positioning direction
                // of the series' first row.
                if (suggestedPlatesIndexes[i] < 0)
                {
                    var direction = allRows[i].First().Group.PositioningDirection;
                    suggestedPlatesIndexes[i] = PositioningGroup.PreferredStartPlate(direction);
                }
                else
                {
                    preferredPlateListLocked[i] = true;
                }

                // Group order sets which other rows count as higher priority than this series; an
                // empty series gets int.MaxValue.
                if (allRows[i].Count > 0)
                {
                    groupOrderList.Add(this.Plates[0].GroupOrder(allRows[i].First().Group));
                }
                else
                {
                    groupOrderList.Add(int.MaxValue);
                }
            }

            // All trials run on a copy, so this tray is left untouched; null is returned as soon
            // as any step fails, otherwise one flag per series: true when the series fit on its
            // suggested plate, false when it only fit on the other plate.
            Tray testTray = this.CreateShallowCopyForTest();
            // Errors raised during the trial go to a throwaway handler.
            var dummyErrorHandler = new ErrorHandler(new Hotel(null));
            int lastPrioLevel = 0;
            for (int i = 0; i < seriesNumbers.Count; i++)
            {
                List<PositioningRow> concentrationSeries = allRows[i];
                // The series' own unlocked rows are taken off the copy before it tries to place
                // them together.
                foreach (PositioningRow row in testTray.ListUnlockedRowsThatArePartOfConcentrationSeries(seriesNumbers[i]))
                {
                    testTray.RollBackRow(row);
                }

                // Rows outside any series whose group order runs from the previous series' level
                // up to this one's are placed first, locked ones before unlocked ones.
                var highPrioRows = this.GetHighPrioRows(groupOrderList[i], concentrationSeriesCycleList, lastPrioLevel);
                PositioningCycle testCycle = new PositioningCycle();
                testCycle.Rows.AddRange(highPrioRows);

                if (!testTray.PlaceLockedRowsInCycle(testCycle, dummyErrorHandler))
                {
                    return null;
                }

                if (!testTray.PlaceUnlockedRowsInCycleWithLockedRows(testCycle, dummyErrorHandler, true))
                {
                    return null;
                }

                // If the series does not fit on its suggested plate and is not pinned, the other
                // plate is tried and the flag for this series becomes false.
                if (!testTray.TryPlaceConcentrationSeriesTogether(concentrationSeries, suggestedPlatesIndexes[i], null))
                {
                    if (!preferredPlateListLocked[i])
                    {
                        suggestedPlatesIndexes[i] = 1 - suggestedPlatesIndexes[i];
                        if (!testTray.TryPlaceConcentrationSeriesTogether(concentrationSeries, suggestedPlatesIndexes[i], null))
                        {
                            return null;
                        }
                        else
                        {
                            preferedPlateList.Add(false);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    preferedPlateList.Add(true);
                }

                lastPrioLevel = groupOrderList[i];
            }

            // Finally the remaining lower-priority rows, outside the last series, must still fit
            // next to the placed series.
            List<PositioningRow> lowPrioRows = this.GetLowPrioRows(lastPrioLevel, concentrationSeriesCycleList, allRows.Last());
            PositioningCycle finalTestCycle = new PositioningCycle();
            finalTestCycle.Rows.AddRange(lowPrioRows);
            if (!testTray.PlaceUnlockedRowsInCycleWithLockedRows(finalTestCycle, dummyErrorHandler, true))
            {
                return null;
            }

            return preferedPlateList;
        }

        private bool TryPlaceConcentrationSeriesTogether(List<PositioningRow> concentrationSeries, int plate, ConcentrationSeriesCompilation concentrationSeriesCompilation)
        {
            // An empty series trivially fits.
            if (concentrationSeries.Count == 0)
            {
                return true;
            }

            // The series number is read before locked rows are filtered out, so it comes from the
            // first row even when that row is locked; only unlocked rows are then placed.
            int serieNumber = concentrationSeries[0].ConcentrationSeries.Value;
            concentrationSeries = concentrationSeries.Where(r => !r.LockedPosition).ToList();

            if (!this.Plates[plate].CanPlaceTogether(concentrationSeries))
            {
                return false;
            }

            // Rows are placed one by one with this plate as affinity; on the first failure the
            // rows placed so far are rolled back, so the series is placed fully or not at all.
            var placedRows = new List<PositioningRow>();
            foreach (PositioningRow row in concentrationSeries)
            {
                if (!this.PlaceUnlockedRow(row, true, null, plate))
                {
                    this.RollBackRows(placedRows);
                    return false;
                }

                placedRows.Add(row);
            }

            // With a compilation, rows that an earlier partial placement of this series pushed
            // aside are rolled back and placed again; their results are ignored.
            if (concentrationSeriesCompilation != null)
            {
                IEnumerable<PositioningRow> movedRows = concentrationSeriesCompilation.GetRowsMovedByPartialConcentrationSeriesPlacement(serieNumber);
                this.RollBackRows(movedRows);
                foreach (PositioningRow row in movedRows)
                {
                    this.PlaceUnlockedRow(row, true);
                }
            }

            return true;
        }

        private int ConcentrationSeriesLockedToPlateNumber(int seriesNumber)
        {
            for (int i = 0; i < this.Plates.Count; i++)
            {
                if (this.Plates[i].HasLockedRowWithConcentrationSeries(seriesNumber))
                {
                    return i;
                }
            }

            // -1 means no plate holds a locked row of this series.
            return -1;
        }

        private List<PositioningRow> ListUnlockedRowsThatArePartOfConcentrationSeries(int seriesNumber)
        {
            return this.Plates.SelectMany(p => p.ListUnlockedRowsThatArePartOfConcentrationSeries(seriesNumber)).ToList();
        }

        private List<PositioningRow> ListRowsThatArePartOfConcentrationSeries(int seriesNumber)
        {
            return this.Plates.SelectMany(p => p.ListRowsThatArePartOfConcentrationSeries(seriesNumber)).ToList();
        }

        private List<PositioningRow> GetLowPrioRows(int groupOrder, List<PositioningCycle> concentrationSeriesCycleList, List<PositioningRow> concentrationSeries)
        {
            // Collects cycle-list rows whose group order is at least groupOrder, skipping only the
            // rows in the given list, so rows of other series are kept.
            List<PositioningRow> retVal = new List<PositioningRow>();
            foreach (PositioningCycle cycle in concentrationSeriesCycleList)
            {
                foreach (PositioningRow row in cycle.Rows)
                {
                    if (!concentrationSeries.Contains(row))
                    {
                        if (this.Plates[0].GroupOrder(row.Group) >= groupOrder)
                        {
                            retVal.Add(row);
                        }
                    }
                }
            }

            return retVal;
        }

        private List<PositioningRow> GetHighPrioRows(int groupOrder, List<PositioningCycle> concentrationSeriesCycleList, int lastPrioLevel)
        {
            // Collects rows without a concentration series whose group order is at least
            // lastPrioLevel and below groupOrder, e.g. levels 2 and 5 select orders 2, 3 and 4;
            // group order is always looked up on plate 0.
            List<PositioningRow> retVal = new List<PositioningRow>();
            foreach (PositioningCycle cycle in concentrationSeriesCycleList)
            {
                foreach (PositioningRow row in cycle.Rows)
                {
                    if (this.Plates[0].GroupOrder(row.Group) < groupOrder &&
                        this.Plates[0].GroupOrder(row.Group) >= lastPrioLevel)
                    {
                        if (!row.ConcentrationSeries.HasValue)
                        {
                            retVal.Add(row);
                        }
                    }
                }
            }

            return retVal;
        }

        private static List<PositioningRow> GetConcentrationSeriesRowsFromCycleList(int seriesNumber, List<PositioningCycle> concentrationSeriesCycleList)
        {
            // Pairs each cycle with its rows and keeps rows whose series equals the number; rows
            // with no series never match.
            return concentrationSeriesCycleList.SelectMany(cycle => cycle.Rows, (cycle, row) => new
            {
                cycle, row
            }).Where(a => a.row.ConcentrationSeries == seriesNumber).Select(a => a.row)
                .ToList();
        }

        public void PlaceConcentrationSeries(List<int> seriesNumbers, List<PositioningCycle> concentrationSeriesCycleList, List<bool> onPreferredPlate, ConcentrationSeriesCompilation concentrationSeriesCompilation)
        {
            // Carries out the placement that CanThisConcentrationSeriesFit tested, using its
            // per-series flags; errors go to throwaway handlers, but rows that do not fit are
            // still marked with no viable position.
            int lastPrioLevel = 0;

            var positionedRows = new List<PositioningRow>();
            for (int j = 0; j < seriesNumbers.Count; j++)
            {
                int seriesNumber = seriesNumbers[j];
                // The series is gathered from both plates and from the cycle list, and its
                // priority comes from the first row's group.
                var concentrationSeries = this.ListRowsThatArePartOfConcentrationSeries(seriesNumber);
                concentrationSeries.AddRange(GetConcentrationSeriesRowsFromCycleList(seriesNumber, concentrationSeriesCycleList));

                int prio = this.Plates[0].GroupOrder(concentrationSeries.First().Group);

                // Only the unlocked rows of the series are taken off the tray; locked ones stay
                // where they are.
                this.RollBackRows(concentrationSeries.Where(r => !r.LockedPosition));

                var highPrioRows = this.GetHighPrioRows(prio, concentrationSeriesCycleList, lastPrioLevel);
                PositioningCycle testCycle = new PositioningCycle();
                testCycle.Rows.AddRange(highPrioRows);

                PlaceUnlockedRowsInCycleWithLockedRows(testCycle, new ErrorHandler(new Hotel(null)), false);

                int plateIndex = PositioningGroup.PreferredStartPlate(concentrationSeries.First().Group.PositioningDirection);

                // A locked row's rack overrides the direction-based plate, and a false flag then
                // switches to the other plate.
                if (concentrationSeries.Any(r => r.LockedPosition))
                {
                    plateIndex = concentrationSeries.First(r => r.LockedPosition).InjectPosition.HotelPosition.RackIndex;
                }

                if (!onPreferredPlate[j])
                {
                    plateIndex = 1 - plateIndex;
                }

                // The result is ignored; the tested flags are relied on to make this placement
                // succeed.
                this.TryPlaceConcentrationSeriesTogether(concentrationSeries, plateIndex, concentrationSeriesCompilation);


                lastPrioLevel = prio;
                positionedRows.AddRange(concentrationSeries);
            }

            //Place the rows we really want to place
            List<PositioningRow> lowPrioRows = this.GetLowPrioRows(lastPrioLevel, concentrationSeriesCycleList, positionedRows);
            PositioningCycle finalTestCycle = new PositioningCycle();
            finalTestCycle.Rows.AddRange(lowPrioRows);
            this.PlaceUnlockedRowsInCycleWithLockedRows(finalTestCycle, new ErrorHandler(new Hotel(null)), false);
        }

        internal Tray CreateShallowCopyForTest()
        {
            // Plates are copied through their own shallow copies and the reagent is rebuilt from
            // its content alone, while the settings object is shared.
            return new Tray(this._plates[0].CreateShallowCopyForTest(), this._plates[1].CreateShallowCopyForTest(), new CustomReagent(this._customReagent.Content), this._settings);
        }
    }
}
