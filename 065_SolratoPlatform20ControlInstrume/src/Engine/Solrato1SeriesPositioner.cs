/*
 * Places sample rows from positioning cycles into hotel trays and writes the result back onto the
 * hotel's vials and the caller's rows. Position picks a list of passes, with series-keeping passes
 * tried first when requested. RunPositioningAndRevertToMaximizeIfNeeded then runs that list up to
 * three times, relaxing the full-plate strategy and then the vial-type limits. Each run rebuilds
 * the row groups and internal cycles, fills a tree of tray, plate and vial-type well groupings,
 * and runs passes until one reports no errors. The outcome is then copied from that tree onto the
 * hotel, and errors are attached to the rows left without a position.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning.Engine
{
    using Common = Solrato.Platform20.Common;
    using Solrato.Platform20.Control.Instruments.Series1.Positioning.PositioningPasses;
    /// <summary>
    /// Implements IPositioner; the only instance state is the needle set, which is used when
    /// resolving the vial positions of a positioned row.
    /// </summary>
    public sealed class Solrato1SeriesPositioner : IPositioner
    {

        /// <exception cref="ArgumentNullException"><paramref name="needles"/> is <see langword="null" />.</exception>
        public Solrato1SeriesPositioner(MultiNeedle needles)
        {
            // A null needle set is rejected here rather than failing later inside CopyRowsToHotel.
            Needles = needles ?? throw new ArgumentNullException(nameof(needles));
        }

        /// <summary>
        /// Passed to GetHotelPositionRow when each vial of a positioned row is matched to a hotel
        /// vial.
        /// </summary>
        public MultiNeedle Needles { get; }


        /// <summary>
        /// Builds plate names from a 1-based index, so 1 gives "Plate1"; the invariant culture
        /// keeps these names identical on every locale, which matters because they are matched
        /// against the names from GetPlateAffinity.
        /// </summary>
        private static string PlatePosition(int plate)
        {
            return "Plate" + plate.ToString(CultureInfo.InvariantCulture);
        }


        public List<ErrorInfo> Position(List<Common.Positioning.PositioningCycle> cycles, Hotel hotel, PositioningSettings settings)
        {
            // The well-grouping tree is built once and reused by every attempt, so each retry
            // below must clear it first.
            var internalHotel = CreateWellGroupings(hotel, settings);
            IPositioningPass[] passes;
            // With series protection, the exclusivity pass is only included when series must
            // occupy different rows or columns; otherwise just the affinity and plate-exclusivity
            // passes are tried.
            if (settings.PreventSplitOfConcentrationSeries)
            {
                // series
                if (settings.PositionSeriesInDifferentRowsOrColumns)
                {
                    // series must be defined as group first preference
                    passes = new IPositioningPass[]
                    {
                    new CachedPositioningPass(new SeriesExclusivityThenGroupExclusivityPass(), true),
                    new CachedPositioningPass(new SeriesAffinityPass(), true),
                    new CachedPositioningPass(new PlateExclusivityPass(SeriesHandled.Handle), true)
                };
                }
                else
                {
                    // no column nor row should be generated
                    passes = new IPositioningPass[]
                    {
                    new CachedPositioningPass(new SeriesAffinityPass(), true),
                    new CachedPositioningPass(new PlateExclusivityPass(SeriesHandled.Handle), true)
                };
                }

                // The series attempt already copies its result into the hotel and marks errors on
                // rows, so a later non-series attempt overwrites that state.
                var seriesErrors = RunPositioningAndRevertToMaximizeIfNeeded(cycles, hotel, settings, internalHotel, passes);
                if (seriesErrors.Count == 0)
                {
                    // Returns an empty list, meaning every row was placed with its series kept
                    // together.
                    return seriesErrors;
                }

                // set series to null if grouping fails 
                foreach (var positioningRow in cycles.SelectMany(c => c.Rows))
                {
                    // Dropping the series ids changes the caller's rows, so the fallback below,
                    // and anything reading them afterwards, treats them as unrelated rows.
                    positioningRow.SeriesId = null;
                }

                // Clearing the internal tray tree before the fallback avoids starting from wells
                // booked by the failed series attempt.
                internalHotel.ForEach(t => t.Clear());
            }

            // not a series
            passes = new IPositioningPass[]
            {
                new CachedPositioningPass(new GroupExclusivityPass(), true),
                new CachedPositioningPass(new PlateExclusivityPass(SeriesHandled.Ignore), true),
                new CachedPositioningPass(new PlateAffinityPass(), false)
            };
            // Without series protection this is the only run; with it, this is reached only after
            // the series run returned errors.
            return RunPositioningAndRevertToMaximizeIfNeeded(cycles, hotel, settings, internalHotel, passes);
        }


        /// <summary>
        /// Runs at most three attempts: the settings as given; then with FullPlateStrategy forced
        /// to ContinueWithOtherPlateInSameTray; then with that strategy and every vial type per
        /// plate. Each later attempt runs only if the previous one left errors. Whatever the last
        /// attempt produced is copied to the hotel either way.
        /// </summary>
        private List<ErrorInfo> RunPositioningAndRevertToMaximizeIfNeeded(List<Common.Positioning.PositioningCycle> cycles, Hotel hotel, PositioningSettings settings, List<WellGroupings> internalHotel, IPositioningPass[] passes)
        {
            // One factory is shared by all attempts; its global errors are cleared at the start of
            // each attempt in RunPositioningPasses.
            var errorReporterFactory = new ErrorReporterFactory(hotel, cycles.SelectMany(c => c.Rows));

            var optimizer = new ContentOptimizer();
            // The caller's rows are keyed by PositioningId, so each id must be unique across all
            // cycles or ToDictionary throws.
            var originalRows = cycles.SelectMany(c => c.Rows).ToDictionary(r => r.PositioningId);

            // The final argument false limits each plate to its first vial type in
            // GetVialAffinities.
            var remainingErrors = RunPositioningPasses(cycles, hotel, settings, internalHotel, passes, errorReporterFactory, optimizer, false);

            if (remainingErrors.Count > 0)
            {
                // allow maximize distribution if needed

                internalHotel.ForEach(t => t.Clear());

                var strategyOfCopy = settings.FullPlateStrategy;
                // The caller's settings object is changed for the duration of the run and set back
                // right after, so the override does not outlive this attempt.
                settings.FullPlateStrategy = FullPlateStrategy.ContinueWithOtherPlateInSameTray;
                remainingErrors = RunPositioningPasses(cycles, hotel, settings, internalHotel, passes, errorReporterFactory, optimizer, false);
                settings.FullPlateStrategy = strategyOfCopy;
            }
            if (remainingErrors.Count > 0)
            {
                // include all vial types

                internalHotel.ForEach(t => t.Clear());

                var strategyOfCopy = settings.FullPlateStrategy;
                settings.FullPlateStrategy = FullPlateStrategy.ContinueWithOtherPlateInSameTray;
                // Here includeAllVialTypes is true, so GetVialAffinities lists every vial type of
                // each allowed plate instead of only the first.
                remainingErrors = RunPositioningPasses(cycles, hotel, settings, internalHotel, passes, errorReporterFactory, optimizer, true);
                settings.FullPlateStrategy = strategyOfCopy;
            }
            // Wraps the tray list in a root grouping so CopyDataToHotelForGroupings can walk trays
            // as children of a single node.
            CopyDataToHotel(hotel, settings, new WellGroupings("hotel", WellGroupingCapabilities.All, WellGroupingPositioningBehavior.UsePassSpecificFilterAndPrio, internalHotel, Enumerable.Empty<PositioningWellGroup>()), originalRows);
            // MarkErrors returns the list filtered to real errors, which becomes the result of the
            // whole positioning.
            remainingErrors = MarkErrors(originalRows, remainingErrors);
            return remainingErrors;
        }

        /// <summary>
        /// Builds fresh row groups and internal rows from the caller's cycles on every call, so
        /// changes made by one attempt's passes do not carry into the next.
        /// </summary>
        private List<ErrorInfo> RunPositioningPasses(List<Common.Positioning.PositioningCycle> cycles, Hotel hotel, PositioningSettings settings, List<WellGroupings> internalHotel, IPositioningPass[] passes, ErrorReporterFactory errorReporterFactory, ContentOptimizer optimizer, bool includeAllVialTypes)
        {
            // Errors left from an earlier attempt are cleared so they are not reported again for
            // this one.
            errorReporterFactory.ClearGlobalPositioningErrors();

            var groups = GetGroups(cycles, settings, hotel, includeAllVialTypes);
            var positioningCycles = CreateCycles(cycles, groups, optimizer);
            var remainingErrors = RunPositioning(positioningCycles, internalHotel, passes, errorReporterFactory);
            if (remainingErrors.Count <= 0)
            {
                // Cleared again on success so global errors raised by earlier, failed passes are
                // not reported with a successful result.
                errorReporterFactory.ClearGlobalPositioningErrors();
            }

            return remainingErrors;
        }


        /// <summary>
        /// Turns the caller's cycles into internal cycles, numbering them by their index in the
        /// list.
        /// </summary>
        private static List<PositioningCycle> CreateCycles(List<Common.Positioning.PositioningCycle> cycles, Dictionary<PositioningGroup, PositioningRowGroup> groups, ContentOptimizer optimizer)
        {
            // series are shared across cycles
            var series = ExtractSeries(cycles);

            // Starts at 0 and counts rows without a series as -1, so maxSeries is the largest
            // series id, or 0 when no row is in a series.
            var maxSeries = cycles.SelectMany(c => c.Rows).Aggregate(0, (a, r) => Math.Max(a, r.SeriesId.HasValue ? r.SeriesId.Value : -1));

            var positioningCycles = cycles.Select((cycle, cycleNumber) => new PositioningCycle(cycleNumber, CreateRowsForCycle(groups, series, optimizer, cycle, cycleNumber, maxSeries))).ToList();
            return positioningCycles;
        }

        /// <summary>
        /// Counts the rows of each series id across all cycles, so one SeriesInfo object per id is
        /// shared by every row of that series, whichever cycle it is in.
        /// </summary>
        private static Dictionary<int, SeriesInfo> ExtractSeries(List<Common.Positioning.PositioningCycle> cycles)
        {
            var series = cycles
                .SelectMany(c => c.Rows)
                .GroupBy(r => r.SeriesId)
                .Where(g => g.Key.HasValue)
                .Select(g => (g.Key.Value, g.Count()))
                .ToDictionary(g => g.Value, g => new SeriesInfo(g.Value, g.Item2));
            return series;
        }

        private static List<PositioningRow> CreateRowsForCycle(Dictionary<PositioningGroup, PositioningRowGroup> groups, Dictionary<int, SeriesInfo> series, ContentOptimizer optimizer, Common.Positioning.PositioningCycle cycle, int cycleNumber, int maxSeries)
        {
            // Row priority uses the row's index within its cycle; locked rows keep their inject
            // position, while unlocked rows start with none. Volume is rounded up to a whole
            // number, so 12.1 becomes 13.
            var positioningRows = cycle.Rows
                .Select((row, index) => new PositioningRow(cycleNumber, row.PositioningId,
                    GetPriority(row, groups[row.Group], cycleNumber, index, maxSeries),
                    row.SeriesId.HasValue ? series[row.SeriesId.Value] : SeriesInfo.NoSeries,
                    row.LockedPosition ? row.InjectPosition : null,
                    groups[row.Group],
                    row.PositionRowType,
                    optimizer.Optimize(new RowContent(row.Vials)),
                    (int)Math.Ceiling(row.Volume.DoubleValue),
                    row.MixRatio,
                    row.InCycleWithLockedPosition,
                    row.TreatAsUnlockedEvenIfLockedWhenLinkingToOtherRows))
                .ToList();

            // The mix-well and deposition links below refer to rows of the same cycle; a link to a
            // row in another cycle would fail this lookup.
            var idTopositioningRow = positioningRows.ToDictionary(r => r.Id);

            // Links are made only after every row exists, because a row may point to a row later
            // in the cycle.
            foreach (var mixPositioningRow in cycle.Rows.Where(r => r.IsMix && r.MixWellRow != null))
            {
                var row = idTopositioningRow[mixPositioningRow.PositioningId];
                var mixWellRow = idTopositioningRow[mixPositioningRow.MixWellRow.PositioningId];
                row.LinkMixWellRow(mixWellRow);
            }

            foreach (var depositionPositioningRow in cycle.Rows.Where(r => r.DepositionRow != null))
            {
                var row = idTopositioningRow[depositionPositioningRow.PositioningId];
                var depositionWellRow = idTopositioningRow[depositionPositioningRow.DepositionRow.PositioningId];
                row.LinkDepositionRow(depositionWellRow);
            }

            return positioningRows;
        }

        /// <summary>
        /// For a series row the series term dominates: with maxSeries 3, series 1, cycle 2, group
        /// order 5 and row index 4, the value is 3e11 - 2e8 - 5000 - 4 = 299,799,994,996. A lower
        /// series id gives a larger value, and within a series an earlier cycle does.
        /// </summary>
        private static long GetPriority(Common.Positioning.PositioningRow row, PositioningRowGroup group, int cycleNumber, int rowInCycle, int maxSeries)
        {
            // passing on cycle order first if series is the same
            if (row.SeriesId.HasValue)
            {
                return (((maxSeries - row.SeriesId.Value) + 1) * 100000000000L 
                    - (cycleNumber * 100000000L)
                    - (group.GroupOrder * 1000L)
                    - rowInCycle);             
            }

            // Rows without a series are ordered by group order, then cycle, then row index. Group
            // order 5, cycle 2 and row 4 give -500,002,004. This is below any series row as long
            // as the subtracted terms of that series row stay under 1e11.
            return (-group.GroupOrder * 100000000L)
                    - (cycleNumber * 1000L)
                    - rowInCycle;
        }

        /// <summary>
        /// Builds a tree per tray: tray node, then one node per plate named by its 1-based index,
        /// then one node per vial type holding well groups. Excluded positions are left out.
        /// </summary>
        private static List<WellGroupings> CreateWellGroupings(Hotel hotel, PositioningSettings settings)
        {
            // By default each well group is one column ordered by row; the Column row direction
            // swaps this, so groups are rows ordered by column.
            Func<Vial, int> majorAxis = v => v.Column;
            Func<Vial, int> minorAxis = v => v.Row;

            if (settings.VialRowDirection == PositioningVialRowDirection.Column)
            {
                majorAxis = v => v.Row;
                minorAxis = v => v.Column;
            }

            // A defined number of trays of zero or less means all trays are used; otherwise only
            // that many of the first trays are.
            var positionTrays = hotel.Trays.Take(settings.DefinedNumberOfTrays <= 0 ? hotel.Trays.Count : settings.DefinedNumberOfTrays);

            var trays = positionTrays
                .Select((t, i) => new WellGroupings(
                    "tray",
                    WellGroupingCapabilities.All,
                    WellGroupingPositioningBehavior.UsePassSpecificFilterAndPrio,
                        t.Select((p, j) => new WellGroupings(PlatePosition(j + 1),
                            WellGroupingCapabilities.All,
                            WellGroupingPositioningBehavior.UsePassSpecificFilterAndPrio,
                            p.Vials
                                .Where(vial => !settings.IsPositionExcluded(new HotelPosition(i, j, vial.Position)))
                                .GroupBy(v => v.VialType)
                                .Select(g => new WellGroupings(g.Key.Name, GetVialCapabilities(g.Key),
                                    WellGroupingPositioningBehavior.UsePassSpecificFilterAndPrio,
                                    Enumerable.Empty<WellGroupings>(),
                                    CreateWellGroups(i, j, g, majorAxis, minorAxis))),
                            Enumerable.Empty<PositioningWellGroup>())),
                        Enumerable.Empty<PositioningWellGroup>()))
                .ToList();

            return trays;
        }

        /// <summary>
        /// Every vial type allows returns; only types that report mix support also allow mixing.
        /// </summary>
        private static WellGroupingCapabilities GetVialCapabilities(VialType type)
        {
            var caps = WellGroupingCapabilities.AllowsReturn;
            if (type.IsMixSupported)
            {
                caps = caps | WellGroupingCapabilities.AllowsMix;
            }
            return caps;
        }

        /// <summary>
        /// Each group of vials on the same major axis becomes one well group, with wells and inject
        /// positions in the same minor-axis order, so the nth well matches the nth position.
        /// </summary>
        private static IEnumerable<PositioningWellGroup> CreateWellGroups(int i, int j, IGrouping<VialType, Vial> g, Func<Vial, int> majorAxis, Func<Vial, int> minorAxis)
        {
            return g.GroupBy(majorAxis)
                .Select(vs => vs.OrderBy(minorAxis))
                .Select(vs => new PositioningWellGroup(
                    vs.Select(v => new PositioningWell(v.MaxVolume, v.MinVolume, v.MixMaxVolume, true)),
                    vs.Select(v => new InjectPosition(new HotelPosition(i, j, v.Position)))));
        }

        /// <summary>
        /// Resets every vial in the hotel before copying, so vials booked by an earlier run do not
        /// stay booked.
        /// </summary>
        private void CopyDataToHotel(Hotel hotel, PositioningSettings settings, WellGroupings internalHotel, Dictionary<int, Common.Positioning.PositioningRow> rows)
        {
            var dummyGroup = new PositioningGroup(String.Empty, PositioningGroupType.General);

            // clear data 
            foreach (var vial in hotel.Trays.SelectMany(t => t).SelectMany(p => p.Vials))
            {
                vial.Group = dummyGroup;
                vial.IsExcluded = false;
                vial.IsBooked = false;
                vial.Volume = 0;
                vial.IsLocked = false;
                vial.VialContent = new EmptyPositioningVial();
            }

            // Called after the reset so only this run's bookings are written.
            CopyDataToHotelForGroupings(hotel, internalHotel, rows);

            // mark rows without a position as having no viable position
            foreach (var row in rows.Values)
            {
                if (row.InjectPosition == null)
                {
                    // Rows that received no position are given NoViablePosition, which MarkErrors
                    // treats the same as null.
                    row.InjectPosition = InjectPosition.NoViablePosition;
                }
            }

            // copy excluded positions
            foreach (var position in settings.ExcludedPositions)
            {
                // Excluded positions that resolve to no vial are skipped.
                if (hotel.GetVial(position) is Vial vial)
                {
                    vial.Group = dummyGroup;
                    vial.IsExcluded = true;
                    vial.IsBooked = false;
                    vial.Volume = 0;
                    vial.IsLocked = false;
                    vial.VialContent = new EmptyPositioningVial();
                }
            }
        }

        /// <summary>
        /// Attaches errors to the caller's rows in three steps: each error goes to its own row,
        /// then to other rows of the same cycle that still have no position and no error, and
        /// finally any row still unplaced gets a default error. The default error repeats the
        /// message of the last error in the filtered list, or reports an unknown error if there are
        /// none.
        /// </summary>
        private static List<ErrorInfo> MarkErrors(Dictionary<int, Common.Positioning.PositioningRow> rows, List<ErrorInfo> errors)
        {
            // NoError entries are dropped here, so they neither count as errors nor become the
            // base of the default error.
            errors = errors.Where(err => err.ErrorType != ErrorType.NoError).ToList();
            var globalError = errors.LastOrDefault();
            var defaultError = globalError != null ?
                new ErrorInfo("Positioning failed due to previous positioning error." + Environment.NewLine + Environment.NewLine + globalError.ErrorMessage, false, globalError.ErrorType) :
                new ErrorInfo("Positioning failed due to unknown error");

            // The per-cycle index is only built when there are errors, since the propagation loop
            // needs it only then.
            var errorsPerCycle = errors.Count > 0 ?
                rows.Values.GroupBy(r => r.Cycle).ToDictionary(r => r.Key) :
                new Dictionary<int, IGrouping<int, Common.Positioning.PositioningRow>>();

            foreach (var error in errors)
            {
                // Errors whose row id does not match a row are not attached to any row, but they
                // stay in the returned list.
                if (rows.TryGetValue(error.RowId(), out var row))
                {
                    row.Error = error;
                }
            }

            foreach (var error in errors)
            {
                if (rows.TryGetValue(error.RowId(), out var row) && errorsPerCycle.TryGetValue(row.Cycle, out var rowsInCycle))
                {
                    foreach (var rowInCycle in rowsInCycle)
                    {
                        // Rows that already have an error or a valid position are left alone, so
                        // the first matching error in list order wins.
                        if (rowInCycle.Error == null && IsInvalidPosition(rowInCycle.InjectPosition))
                        {
                            rowInCycle.Error = error;
                        }
                    }
                }
            }

            // default error
            foreach (var group in rows.Values)
            {
                if (group.Error == null && IsInvalidPosition(group.InjectPosition))
                {
                    group.Error = defaultError;
                }
            }

            return errors;
        }

        /// <summary>
        /// Treats both a missing position and NoViablePosition as unplaced.
        /// </summary>
        private static bool IsInvalidPosition(InjectPosition position)
        {
            return position == null || position == InjectPosition.NoViablePosition; 
        }

        /// <summary>
        /// Walks the grouping tree depth-first. Groups with locked positions keep their own
        /// positions. Other groups with bookings beyond locked wells are taken in descending
        /// MaximumPriorityWell order. Each takes the next unused position set among unlocked groups
        /// of the same well count, so higher-priority content lands on earlier groups.
        /// </summary>
        private void CopyDataToHotelForGroupings(Hotel hotel, WellGroupings internalHotel, Dictionary<int, Common.Positioning.PositioningRow> rows)
        {
            // Passing null keeps the group's own positions, which locked content must not leave.
            foreach (var positionedRows in internalHotel.Groups.Where(g => g.HasAnyLockedPosition).SelectMany(g => g.MapCurrentWellsToPositions(null)))
            {
                CopyRowsToHotel(hotel, rows, positionedRows);
            }
            
                                            
            // copy data within groups
            var availablePositions = internalHotel.Groups
                                        .Where(g => !g.HasAnyLockedPosition && !g.NoWellsAreBookedExceptLocked)
                                        .OrderByDescending(g => g.MaximumPriorityWell)
                                        .ToList();

            // The queues hold position sets of every unlocked group, booked or not, in the tree's
            // group order, keyed by how many positions each set has.
            var availablePositionsPerNumberOfWells = internalHotel.Groups
                                                        .Where(g => !g.HasAnyLockedPosition)
                                                        .Select(g => g.AllPositions)
                                                        .GroupBy(g => g.Count())
                                                        .ToDictionary(g => g.Key, g => new Queue<IEnumerable<InjectPosition>>(g));

            for (int i = 0; i < availablePositions.Count; i++)
            {
                var positions = availablePositions[i];
                // Looks up the queue by the group's NumberOfWells, so each group is moved only
                // onto a position set with a matching count.
                var nextPositions = availablePositionsPerNumberOfWells[positions.NumberOfWells].Dequeue();
                foreach (var positionedRows in positions.MapCurrentWellsToPositions(nextPositions))
                {
                    CopyRowsToHotel(hotel, rows, positionedRows);
                }
            }

            // Recursion goes from the root through trays and plates down to the vial-type nodes.
            foreach (var tray in internalHotel.Children)
            {
                CopyDataToHotelForGroupings(hotel, tray, rows);
            }
        }

        /// <summary>
        /// Sets each row's inject position; for positions that are not bottles, the hotel row at
        /// that position is resolved with the needle set, and its ith vial gets the row's ith vial
        /// content.
        /// </summary>
        private void CopyRowsToHotel(Hotel hotel, Dictionary<int, Common.Positioning.PositioningRow> rows, PositionedRows positionedRows)
        {
            foreach (var row in positionedRows.Rows)
            {
                var position = positionedRows.Position;
                var positioningRow = rows[row.Id];
                // Bottle positions get only this assignment; no vial in the hotel is changed for
                // them.
                positioningRow.InjectPosition = position;

                if (!position.IsBottle)
                {
                    var volume = positionedRows.Volume;
                    var hp = position.HotelPosition;
                    var rp = hp.GetRackPosition();
                    for (int i = 0; i < positioningRow.Vials.Count; i++)
                    {
                        var vial = positioningRow.Vials[i];

                        var hotelVial = hotel.GetVial(hotel[rp].GetHotelPositionRow(hp.Position, Needles, rp).Positions[i]);
                        hotelVial.IsBooked = true;
                        hotelVial.IsEmpty = false;
                        // The or-assignment keeps a vial locked once any row placed on it is
                        // locked.
                        hotelVial.IsLocked |= row.HasLockedPosition;
                        hotelVial.VialContent = vial;
                        hotelVial.Group = positioningRow.Group;
                        // Every vial of the row gets the same volume, taken from the positioned
                        // rows.
                        hotelVial.Volume = volume;
                    }
                }
            }
        }


        /// <summary>
        /// Creates one row group per distinct group, using the first row that has it. Plate
        /// affinity is followed by every distinct lowercased rack file name in the hotel.
        /// </summary>
        private Dictionary<PositioningGroup, PositioningRowGroup> GetGroups(IEnumerable<Common.Positioning.PositioningCycle> cycles, PositioningSettings settings, Hotel hotel, bool includeAllVialTypes)
        {
            var trayNames = hotel.Trays
                .SelectMany(t => t)
                .Select(p => p.FileNameWithoutExtension.ToLower())
                .Distinct()
                .ToList();
            // Group orders are precomputed before GetGroupOrder is read for each group below.
            settings.PrecomputeGroupOrders();

            var groups = new Dictionary<PositioningGroup, PositioningRowGroup>();
            foreach (var row in cycles.SelectMany(c => c.Rows))
            {
                if (!groups.ContainsKey(row.Group))
                {
                    groups.Add(row.Group, new PositioningRowGroup(
                        settings.GetGroupOrder(row.Group),
                        GetDirections(row.Group.PositioningDirection),
                        row.Group.GroupType == PositioningGroupType.EmptyMix ? WellGroupingCapabilities.AllowsMix : WellGroupingCapabilities.None,
                        row.Group.PoolingEnabled && row.Group.PoolingAllowed,
                        GetVialAffinities(settings, row.Group, hotel, includeAllVialTypes),
                        GetPlateAffinity(settings, row.Group.PositioningDirection).Concat(trayNames)
                        ));
                }
            }
            return groups;
        }

        /// <summary>
        /// Returns lowercased vial type names in order of preference for the group.
        /// </summary>
        private static IEnumerable<string> GetVialAffinities(PositioningSettings settings, PositioningGroup group, Hotel hotel, bool includeAllVialTypes)
        {
            var mustSupportMix = group.GroupType == PositioningGroupType.EmptyMix;
            if (group.VialAffinity == VialAffinity.Large)
            {
                // Large affinity sorts vial types by descending maximum volume across all racks.
                // Without MaximizeTrayUsage only each rack's largest type is kept; empty racks are
                // passed through as is because First would throw on them.
                return hotel.Trays.SelectMany(t => t)
                .Select(t => t.Vials.Select(v => v.VialType).Distinct().OrderByDescending(vt => vt.MaxVolume))
                .SelectMany(v => settings.MaximizeTrayUsage || !v.Any() ? (IEnumerable<VialType>)v : new[] { v.First() })
                .OrderByDescending(vt => vt.MaxVolume)
                .Select(v => v.Name.ToLower())
                .Distinct()
                .ToList();
            }

            // Plates are named by their index within each tray, so the first rack of every tray
            // shares the name "Plate1".
            var vialsOrVialsWithSpace = hotel.Trays.SelectMany(t => t.Select((p, i) => (Name: PlatePosition(i + 1), Rack: p)));
            var orderedVials = group.VialAffinity == VialAffinity.Small
                ? vialsOrVialsWithSpace.SelectMany(p => p.Rack.Vials.Select(v => v.VialType).Distinct()
                    .Where(v => !mustSupportMix || v.IsMixSupported)
                    .Select(vialType => (Name: p.Name, VialType: vialType))
                    .OrderBy(v => v.VialType.MaxVolume))
                : vialsOrVialsWithSpace.SelectMany(p => p.Rack.Vials.Select(v => v.VialType).Distinct()
                    .Where(v => !mustSupportMix || v.IsMixSupported)
                    .Select(vialType => (Name: p.Name, VialType: vialType))
                    .OrderByDescending(v => v.VialType.MaxVolume));

            // Grouping by plate name merges same-named plates of all trays; Distinct removes
            // repeated pairs of plate name and vial type.
            var plateArrangement = orderedVials.Distinct().GroupBy(a => a.Name).ToList();
            // Plates not returned by GetPlateAffinity are dropped, and the rest follow its order.
            var platePriorities = GetPlateAffinity(settings, group.PositioningDirection).Select((e, i) => (e, i)).ToDictionary(a => a.Item1, a => a.i);
            List<List<(string Name, Solrato.Platform20.Common.Positioning.RackPositions.VialType VialType)>> vials = plateArrangement
                .Where(a => platePriorities.ContainsKey(a.Key))
                .OrderBy(e => platePriorities[e.Key])
                .Select(platePosition => includeAllVialTypes ? platePosition.ToList() : new List<(string Name, VialType VialType)> { platePosition.First() })
                .ToList();

            var affinities = new List<string>();
            var i2 = 0;
            // Takes vial types round-robin from the plates in priority order. With plates [A, B]
            // and [C], the result is A, C, B. An empty plate list skips the loop and yields no
            // affinities.
            while (vials.Any(a => a.Count > 0))
            {
                var currentPlateVials = vials[i2 % vials.Count];
                i2++;
                if (currentPlateVials.Count > 0)
                {
                    affinities.Add(currentPlateVials[0].VialType.Name.ToLower());
                    currentPlateVials.RemoveAt(0);
                }
            }

            return affinities.Distinct().ToList();
        }

        /// <summary>
        /// BottomLeft and TopLeft put Plate1 first, other directions put Plate2 first;
        /// MaximizeTrayUsage adds the other plate after it, otherwise only one plate is allowed.
        /// </summary>
        private static IEnumerable<string> GetPlateAffinity(PositioningSettings settings, Common.Positioning.PositioningDirection dir)
        {
            var rightSide = dir == Common.Positioning.PositioningDirection.BottomLeft || dir == Common.Positioning.PositioningDirection.TopLeft;

            if (settings.MaximizeTrayUsage)
            {
                if (rightSide)
                {
                    return new[] { PlatePosition(1), PlatePosition(2) };
                }

                return new[] { PlatePosition(2), PlatePosition(1) };
            }

            return new[] { rightSide ? PlatePosition(1) : PlatePosition(2) };
        }

        /// <summary>
        /// The major direction is always ascending; the minor one is ascending for the two Top
        /// directions and descending otherwise.
        /// </summary>
        private static PositioningDirection GetDirections(Common.Positioning.PositioningDirection dir)
        {
            var major = Direction.Ascending;
            var minor = dir == Common.Positioning.PositioningDirection.TopLeft || dir == Common.Positioning.PositioningDirection.TopRight ? Direction.Ascending : Direction.Descending;
            return new PositioningDirection(major, minor);
        }


        /// <summary>
        /// Runs the passes in order and stops at the first one without errors. Every pass but the
        /// last clears trays and rows when it fails, so only the last pass's partial placement is
        /// kept for copying. The errors returned are those of the last pass run, in reverse.
        /// </summary>
        private List<ErrorInfo> RunPositioning(IEnumerable<PositioningCycle> cycles, IEnumerable<WellGroupings> trays, IEnumerable<IPositioningPass> passes, ErrorReporterFactory errorReporterFactory)
        {
            var passList = passes.ToList();
            IErrorReporter lastReporter = null;
            for (var i = 0; i < passList.Count; i++)
            {
                lastReporter = TryRunPass(cycles, trays, passList[i], errorReporterFactory, i != passList.Count - 1);
                if (!lastReporter.HasErrors)
                {
                    break;
                }
            }

            return lastReporter.AllReportedErrors.Reverse().ToList();
        }

        /// <summary>
        /// Any exception from a pass is caught and turned into a reporter holding one UnknownError
        /// with row id Int32.MinValue, so a throwing pass counts as a failed pass and the next one
        /// is tried.
        /// </summary>
        private static IErrorReporter TryRunPass(IEnumerable<PositioningCycle> cycles, IEnumerable<WellGroupings> trays, IPositioningPass pass, ErrorReporterFactory errorReporterfactory, bool clearIfFailed)
        {
            try
            {
                var passRunner = new PositioningPass(trays, pass);
                var errorReporter = passRunner.TryPositionRows(cycles, errorReporterfactory);
                if (errorReporter.HasErrors)
                {
                    if (clearIfFailed)
                    {
                        ClearTraysAndCycles(trays, cycles, errorReporterfactory);
                    }
                }
                return errorReporter;
            }
            catch
            {
                if (clearIfFailed)
                {
                    ClearTraysAndCycles(trays, cycles, errorReporterfactory);
                }
                var newReporter = errorReporterfactory.Create();
                newReporter.ReportError(Int32.MinValue, ErrorType.UnknownError);
                return newReporter;
            }
        }

        /// <summary>
        /// Clears wells, internal rows and global errors so the next pass starts from nothing.
        /// </summary>
        private static void ClearTraysAndCycles(IEnumerable<WellGroupings> trays, IEnumerable<PositioningCycle> cycles, ErrorReporterFactory errorFactory)
        {
            foreach (var tray in trays)
            {
                tray.Clear();
            }

            foreach (var cycle in cycles.SelectMany(c => c.Rows))
            {
                cycle.Clear();
            }

            errorFactory.ClearGlobalPositioningErrors();
        }
    }
}
