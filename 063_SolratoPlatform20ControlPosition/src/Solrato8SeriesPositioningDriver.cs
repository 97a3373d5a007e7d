/*
 * Assigns the rows of positioning cycles to hotel positions for the 8-series layout and returns
 * the errors found. Position stores its inputs, clears the hotel and runs DoPositioning.
 * DoPositioning builds a working list of Tray objects, numbers the cycles, groups rows into
 * concentration series and splits the cycles into those locked to a tray and free ones. Locked
 * cycles are placed first. Free cycles are then placed either as series groups, keeping linked
 * cycles together, or one at a time. The working trays are finally copied into the real hotel, and
 * every step adds its errors to one shared ErrorHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.Positioning
{
    // ReSharper disable once InconsistentNaming
    internal sealed class Solrato8SeriesPositioningDriver : IPositioner
    {
        /// <summary>
        /// Working trays built for this run from the hotel's rack definitions. Placement happens
        /// here, and the result is copied into Hotel.Trays by index at the end.
        /// </summary>
        private readonly List<Tray> intermittentHotel = new List<Tray>();
        private ErrorHandler _errorHandler;
        private CustomReagent _customReagent;

        /// <summary>
        /// True once any step has recorded an error. It is only usable after Position has created
        /// the error handler.
        /// </summary>
        public bool Error => ErrorList.Any();

        public List<ErrorInfo> ErrorList => _errorHandler.ErrorList;

        public List<PositioningCycle> CycleList { get; private set; }

        public Hotel Hotel { get; private set; }

        private PositioningSettings Settings { get; set; }

        /// <summary>
        /// Order matters here. Cycle numbers and series are computed before placement, and series
        /// that conflict are cleared before any row is placed. Cycles with locked rows claim their
        /// trays before free cycles are fitted around them.
        /// </summary>
        private void DoPositioning()
        {
            Settings.PrecomputeGroupOrders();

            ConstructAbstractTrayList();
            PrecomputeCycleRowNumbers();
            var series = PrecomputeSeries();
            // One list per tray index, filled using the tray index of each cycle's first locked
            // row.
            List<PositioningCycle>[] cyclesLockedToTray = {
                new List<PositioningCycle>(), new List<PositioningCycle>(), new List<PositioningCycle>(),
                new List<PositioningCycle>(), new List<PositioningCycle>(), new List<PositioningCycle>()
            };
            List<PositioningCycle> cyclesNotLocked = new List<PositioningCycle>();
            ClearSeriesThatAreLockedToDifferentPlates(series);

            ConstructCycleListsToBePlaced(cyclesLockedToTray, cyclesNotLocked);

            PlaceRowsFromCyclesWithLockedRows(cyclesLockedToTray, series);
            // When series must not be split, free cycles that share a series with rows already
            // placed by locked cycles are attached to those trays first. The remaining free cycles
            // are then placed as series groups.
            if (Settings.PreventSplitOfConcentrationSeries)
            {
                PlaceCyclesThatHaveRowsInAllreadyPlacedSeriesInThem(cyclesNotLocked, series);
                PlaceRowsFromCyclesWithNoLockedPositionsSeries(cyclesNotLocked, series);
            }
            else
            {
                PlaceRowsFromCyclesWithNoLockedPositions(cyclesNotLocked);
            }

            CopyFromIntermittentHotelToRealOne();
        }

        /// <summary>
        /// Numbers cycles from 1 in CycleList order and stamps that number on every row of the
        /// cycle, so the third cycle's rows get Cycle 3.
        /// </summary>
        private void PrecomputeCycleRowNumbers()
        {
            var cycleCounter = 1;
            foreach (var cycle in CycleList)
            {
                foreach (var row in cycle.Rows)
                {
                    row.Cycle = cycleCounter;
                }

                cycleCounter++;
            }
        }

        private ConcentrationSeriesCompilation PrecomputeSeries()
        {
            var compilation = new ConcentrationSeriesCompilation();

            // Rows from all cycles are grouped by SeriesId. Rows without a SeriesId form a
            // null-key group that is skipped, so every series in the compilation has an id.
            foreach (var rows in CycleList.SelectMany(c => c.Rows).GroupBy(r => r.SeriesId))
            {
                if (rows.Key != null)
                {
                    compilation.AddSeries(new ConcentrationSeries(rows.ToList()));
                }
            }

            return compilation;
        }

        /// <summary>
        /// Only the first locked row seen for a series sets the reference plate. Any later locked
        /// row of that series on another plate causes ClearSeries to be called for that series,
        /// once per mismatching row.
        /// </summary>
        private void ClearSeriesThatAreLockedToDifferentPlates(ConcentrationSeriesCompilation series)
        {
            var seriesToPlate = new Dictionary<int, int>();
            foreach (var cycle in CycleList)
            {
                foreach (var row in cycle.Rows.Where(r => r.LockedPosition && r.SeriesId.HasValue))
                {
                    if (seriesToPlate.ContainsKey(row.SeriesId.Value))
                    {
                        if (seriesToPlate[row.SeriesId.Value] != GetFusedTrayAndPlateIndex(row))
                        {
                            series.ClearSeries(row.SeriesId.Value);
                        }
                    }
                    else
                    {
                        seriesToPlate.Add(row.SeriesId.Value, GetFusedTrayAndPlateIndex(row));
                    }
                }
            }
        }

        /// <summary>
        /// Combines tray and rack into one number as tray times two plus rack: tray 1 rack 1 gives
        /// 3, and tray 2 rack 0 gives 4. Values stay distinct only while RackIndex is 0 or 1, which
        /// matches the two racks read per tray when the working trays are built.
        /// </summary>
        private static int GetFusedTrayAndPlateIndex(PositioningRow row)
        {
            return row.InjectPosition.HotelPosition.TrayIndex * 2 + row.InjectPosition.HotelPosition.RackIndex;
        }

        /// <summary>
        /// Repeatedly takes the first remaining free cycle. If it has series rows, that cycle and
        /// every cycle linked to it through shared series are placed on one tray as a group. If no
        /// tray fits the group, the last series id is removed from the group's rows and the loop
        /// retries with a smaller group. A cycle with no series left goes through PlaceOneCycle.
        /// </summary>
        private void PlaceRowsFromCyclesWithNoLockedPositionsSeries(List<PositioningCycle> cyclesNotLocked, ConcentrationSeriesCompilation seriesCompilation)
        {
            while (cyclesNotLocked.Count > 0)
            {
                var cycle = cyclesNotLocked.First();
                if (cycle.Rows.Any(r => r.SeriesId != null))
                {
                    var allSeriesRelatedToCycle = FindAllTransientSeriesFoundInCyclesThroughGivenCycle(cycle, cyclesNotLocked);
                    List<int> seriesNumbers = allSeriesRelatedToCycle.Item1;
                    List<PositioningCycle> cyclesWithSeries = allSeriesRelatedToCycle.Item2;

                    var placed = false;
                    foreach (var tray in intermittentHotel)
                    {
                        var placementInfo = tray.CanThisConcentrationSeriesFit(seriesNumbers, cyclesWithSeries);
                        if (placementInfo != null)
                        {
                            // A fit is accepted at once when MaximizeTrayUsage is set or when its
                            // info holds no false entry. Otherwise, the second pass below takes
                            // the first tray that reports any fit.
                            if ((Settings.MaximizeTrayUsage) || (!placementInfo.Contains(false)))
                            {
                                tray.PlaceConcentrationSeries(seriesNumbers, cyclesWithSeries, placementInfo, seriesCompilation);
                                placed = true;
                                break;
                            }
                        }
                    }

                    if (!Settings.MaximizeTrayUsage)
                    {
                        if (!placed)
                        {
                            foreach (var tray in intermittentHotel)
                            {
                                var placementInfo = tray.CanThisConcentrationSeriesFit(seriesNumbers, cyclesWithSeries);
                                if (placementInfo != null)
                                {
                                    tray.PlaceConcentrationSeries(seriesNumbers, cyclesWithSeries, placementInfo, seriesCompilation);
                                    placed = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (placed)
                    {
                        foreach (var cyceltoRemove in cyclesWithSeries)
                        {
                            cyclesNotLocked.Remove(cyceltoRemove);
                        }
                    }
                    else
                    {
                        foreach (var rowInCycle in cyclesWithSeries.SelectMany(c => c.Rows))
                        {
                            // Removing the last series from these rows shrinks the linked group.
                            // The cycle stays first in the list and is retried on the next pass.
                            if (rowInCycle.SeriesId == seriesNumbers.Last()) { rowInCycle.SeriesId = null; }
                        }
                    }
                }
                else
                {
                    PlaceOneCycle(cycle, Settings.MaximizeTrayUsage);
                    cyclesNotLocked.Remove(cycle);
                }
            }
        }

        /// <summary>
        /// Expands to a fixed point: the series in the given cycle, then all free cycles holding
        /// any of them, then all series in those cycles, and so on until the series list stops
        /// changing. Example: cycle A has series 5, cycle B has 5 and 7, and cycle C has 7; the
        /// result is series 5 and 7 with cycles A, B and C.
        /// </summary>
        private (List<int>, List<PositioningCycle>) FindAllTransientSeriesFoundInCyclesThroughGivenCycle(PositioningCycle cycle, List<PositioningCycle> cyclesNotLocked)
        {
            List<int> currentSeriesNumbersIncycles = FindAllSeriesInCycles(new List<PositioningCycle> { cycle });
            List<PositioningCycle> cyclesWithSeries = GetCycleListsFromSeries(currentSeriesNumbersIncycles, cyclesNotLocked);

            while (true)
            {
                List<int> newSeriesInCyclesFound = FindAllSeriesInCycles(cyclesWithSeries);

                // SequenceEqual is order-sensitive, so this stop test depends on
                // FindAllSeriesInCycles returning the same order for the same set of series.
                if (newSeriesInCyclesFound.SequenceEqual(currentSeriesNumbersIncycles))
                {
                    return (currentSeriesNumbersIncycles, cyclesWithSeries);
                }
                currentSeriesNumbersIncycles = newSeriesInCyclesFound;
                cyclesWithSeries = GetCycleListsFromSeries(newSeriesInCyclesFound, cyclesNotLocked);
            }
        }

        private List<int> FindAllSeriesInCycles(List<PositioningCycle> cycles)
        {
            // Series ids are ordered by the group order of their rows on the first plate of the
            // first working tray. Each id is kept at its first occurrence.
            return cycles.SelectMany(cycle => cycle.Rows.Where(r => r.SeriesId != null)).OrderBy(r => intermittentHotel[0].Plates[0].GroupOrder(r.Group)).Select(row => (int)row.SeriesId).Distinct().ToList();
        }

        /// <summary>
        /// For each tray, takes the series already present from locked placement and pulls in the
        /// free cycles that contain them. If the tray cannot fit them, the last series is removed
        /// from those cycles' rows and dropped, and the fit is retried with fewer series. After a
        /// placement, the tray's series list is read again, because newly placed cycles can bring
        /// in further series whose cycles still need placing.
        /// </summary>
        private void PlaceCyclesThatHaveRowsInAllreadyPlacedSeriesInThem(List<PositioningCycle> cyclesNotLocked, ConcentrationSeriesCompilation seriesCompilation)
        {
            foreach (var tray in intermittentHotel)
            {
                var placedButUnhandledSeries = tray.GetPlacedConcentrationSeries();
                var handledSeries = new List<int>();
                while (placedButUnhandledSeries.Count > 0)
                {
                    var cycle = GetCycleListsFromSeries(placedButUnhandledSeries, cyclesNotLocked);
                    List<bool> placementInfo = null;
                    if (cycle.Count > -1)
                    {
                        placementInfo = tray.CanThisConcentrationSeriesFit(placedButUnhandledSeries, cycle);

                        if (placementInfo == null)
                        {
                            foreach (var row in cycle.SelectMany(r => r.Rows).Where(r => r.SeriesId == placedButUnhandledSeries.Last()))
                            {
                                row.SeriesId = null;
                            }
                            placedButUnhandledSeries.Remove(placedButUnhandledSeries.Last());
                            continue;
                        }

                        tray.PlaceConcentrationSeries(placedButUnhandledSeries, cycle, placementInfo, seriesCompilation);
                        foreach (var cyceltoRemove in cycle)
                        {
                            cyclesNotLocked.Remove(cyceltoRemove);
                        }
                    }
                    handledSeries.AddRange(placedButUnhandledSeries);
                    placedButUnhandledSeries = tray.GetPlacedConcentrationSeries().Where(i => !handledSeries.Contains(i)).ToList();
                }
            }
        }

        /// <summary>
        /// Collects the free cycles that hold any of the given series, in series order. Duplicates
        /// are removed, so a cycle belonging to two series appears only once.
        /// </summary>
        private static List<PositioningCycle> GetCycleListsFromSeries(List<int> seriesNumbers, List<PositioningCycle> cyclesNotLocked)
        {
            var cycles = new List<PositioningCycle>();
            foreach (var seriesNumber in seriesNumbers)
            {
                cycles.AddRange(cyclesNotLocked.Where(c => c.Rows.Any(r => r.SeriesId != null && r.SeriesId.Value == seriesNumber)).ToList());
            }

            return cycles.Distinct().ToList();
        }

        /// <summary>
        /// Working tray i fills hotel tray i. Hotel trays beyond the working list stay as cleared
        /// by Position.
        /// </summary>
        private void CopyFromIntermittentHotelToRealOne()
        {
            for (var index = 0; index < intermittentHotel.Count; index++)
            {
                var tray = intermittentHotel[index];
                tray.FillActualHotel(Hotel.Trays[index], index);
            }
        }

        private void ConstructAbstractTrayList()
        {
            intermittentHotel.Clear();
            // A DefinedNumberOfTrays of 0 means every hotel tray is used; a value of 3 uses only
            // the first three.
            var numberOfTrays = Settings.DefinedNumberOfTrays == 0 ? Hotel.Trays.Count : Settings.DefinedNumberOfTrays;
            for (var index = 0; index < numberOfTrays; index++)
            {
                var positioningTray = Hotel.Trays[index];
                // Each hotel tray supplies two racks, at indexes 0 and 1, whose definitions shape
                // the working tray. All trays share the same custom reagent and settings.
                intermittentHotel.Add(new Tray(positioningTray[0].RackDefinition, positioningTray[1].RackDefinition, _customReagent, Settings));
            }
        }

        private void ConstructCycleListsToBePlaced(List<PositioningCycle>[] cyclesLockedToTray, List<PositioningCycle> cyclesNotLocked)
        {
            foreach (var cycle in CycleList)
            {
                // Locked rows at bottle positions do not tie a cycle to a tray. A cycle whose only
                // locked rows are bottles is therefore treated as free.
                List<PositioningRow> lockedRows = cycle.Rows.Where(row => row.LockedPosition).Where(row => !row.InjectPosition.IsBottle).ToList();
                if (lockedRows.Any())
                {
                    var tray = lockedRows.First().InjectPosition.HotelPosition.TrayIndex;
                    // Locked rows on different trays are reported as an error, but the cycle is
                    // still assigned to the first locked row's tray.
                    if (lockedRows.Any(row => row.InjectPosition.HotelPosition.TrayIndex != tray))
                    {
                        _errorHandler.AddError(lockedRows[0], ErrorType.CycleWithDifferentTrays);
                    }

                    cyclesLockedToTray[tray].Add(cycle);
                }
                else
                {
                    cyclesNotLocked.Add(cycle);
                }
            }
        }

        /// <summary>
        /// All locked rows on every tray are placed before any unlocked row of those cycles, so
        /// fixed positions are claimed first and the unlocked rows are fitted around them.
        /// </summary>
        private void PlaceRowsFromCyclesWithLockedRows(List<PositioningCycle>[] cyclesLockedToTray, ConcentrationSeriesCompilation series)
        {
            // Locked rows on a tray beyond the working tray list are reported and not placed.
            for (var index = 0; index < Hotel.Trays.Count; index++)
            {
                if (index >= intermittentHotel.Count)
                {
                    if (cyclesLockedToTray[index].Any())
                    {
                        _errorHandler.ErrorList.Add(new ErrorInfo("Locked rows on a tray beyond the defined number of trays"));
                    }
                    continue;
                }

                foreach (var cycle in cyclesLockedToTray[index])
                {
                    intermittentHotel[index].PlaceLockedRowsInCycle(cycle, _errorHandler);
                }
            }

            for (var index = 0; index < intermittentHotel.Count; index++)
            {
                foreach (var cycle in cyclesLockedToTray[index])
                {
                    intermittentHotel[index].PlaceUnlockedRowsInCycleWithLockedRows(cycle, _errorHandler, false, series);
                }
            }
        }

        /// <summary>
        /// Used when series may be split: each free cycle is placed on its own, in list order.
        /// </summary>
        private void PlaceRowsFromCyclesWithNoLockedPositions(List<PositioningCycle> cyclesNotLocked)
        {
            foreach (var cycle in cyclesNotLocked)
            {
                PlaceOneCycle(cycle, Settings.MaximizeTrayUsage);
            }
        }

        /// <summary>
        /// Tries each tray in the mode given. If that fails and maximizing was off, a second pass
        /// forces maximized usage. If both passes fail, an error is logged without a row, and every
        /// row of the cycle is sent to the no-viable-position bottle.
        /// </summary>
        private void PlaceOneCycle(PositioningCycle cycle, bool maxTrayUsage)
        {
            var placed = false;
            foreach (var tray in intermittentHotel)
            {
                if (tray.PlaceUnlockedCycle(cycle, maxTrayUsage))
                {
                    placed = true;
                    break;
                }
            }

            if (!placed)
            {
                if (!maxTrayUsage)
                {
                    foreach (var tray in intermittentHotel)
                    {
                        if (tray.PlaceUnlockedCycle(cycle, true))
                        {
                            placed = true;
                            break;
                        }
                    }
                }
            }

            if (!placed)
            {
                _errorHandler.AddError(null, ErrorType.TransferVolumeSimulationFailedGeneric);
                foreach (var row in cycle.Rows)
                {
                    row.InjectPosition = new InjectPosition(Bottle.NoViablePosition);
                }
            }
        }

        /// <summary>
        /// Empties every vial in all racks, so positions from an earlier run do not remain in the
        /// hotel.
        /// </summary>
        private static void ClearHotelPositions(Hotel hotel)
        {
            foreach (var tray in hotel.Trays)
            {
                foreach (var rack in tray)
                {
                    foreach (var vial in rack.Vials)
                    {
                        vial.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Inputs are stored and the error handler is created before the null check, so ErrorList
        /// can return the null-input error. After positioning, the volume held by the custom
        /// reagent object is added to the hotel's custom reagent flask.
        /// </summary>
        public List<ErrorInfo> Position(List<PositioningCycle> cycles, Hotel hotel, PositioningSettings settings)
        {
            Settings = settings;
            CycleList = cycles;
            Hotel = hotel;
            _errorHandler = new ErrorHandler(Hotel, ErrorHandler.Series8Errors);
            if ((cycles == null) || (hotel == null) || (settings == null))
            {
                _errorHandler.ErrorList.Add(new ErrorInfo("Hotel or CycleList is null"));
                return ErrorList;
            }
            _customReagent = new CustomReagent(Hotel.CustomReagentFlask.Content);
            ClearHotelPositions(Hotel);
            Hotel.GlobalPositioningError = null;
            DoPositioning();
            Hotel.CustomReagentFlask.Volume += _customReagent.Volume;
            return ErrorList;
        }
    }
}
