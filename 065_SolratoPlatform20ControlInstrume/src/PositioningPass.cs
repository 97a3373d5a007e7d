/*
 * Places positioning rows into well groups across an ordered set of trays, one cycle at a time.
 * TryPositionRows first checks and places the cycles that contain locked rows. It then walks the
 * remaining cycles in order across the trays, rolling back failed attempts, and finally either
 * re-places the non-series rows or, on failure, places leftover cycles best-effort and reports the
 * error captured earlier. Candidate well groups come from the injected IPositioningPass, and a
 * shared Backtracker records changes so an attempt can be undone to a saved Timestamp. Each
 * successful placement stamps the tray's TrayTimestamps, which lets caching passes drop stale
 * orders.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.Positions;
    using Solrato.Platform20.Control.Instruments.Series1.Positioning.PositioningPasses;

    internal sealed class PositioningPass
    {
        public PositioningPass(IEnumerable<WellGroupings> trays, IPositioningPass pass)
        {
            this.Trays = trays ?? throw new ArgumentNullException(nameof(trays));
            this.Pass = pass ?? throw new ArgumentNullException(nameof(pass));
            this.Backtracker = new Backtracker();
            // One TrayTimestamps per tray, handed to the pass on every lookup. ToDictionary throws
            // if the same tray appears twice.
            this.TrayPasses = trays.ToDictionary(tray => tray, tray => new TrayTimestamps());
        }

        private IEnumerable<WellGroupings> Trays { get; }

        private Dictionary<WellGroupings, TrayTimestamps> TrayPasses { get; } = new();

        private IPositioningPass Pass { get; }

        private IBacktracker Backtracker { get; }

        /// <returns>The reporter holding the errors found while positioning the rows.</returns>
        public IErrorReporter TryPositionRows(IEnumerable<PositioningCycle> cycles, ErrorReporterFactory errorReporterFactory)
        {
            // The cycle handler is shared by every phase below and remembers which rows are
            // positioned and which cycles are visited.
            var cycleHandler = new CycleHandler(cycles);
            ErrorReporter errorReporter = errorReporterFactory.Create();
            List<IGrouping<WellGroupings, PositioningCycle>> lockedCyclesPerTray = this.GetLockedCyclesGroupedPerTray(cycles, errorReporter);
            List<PositioningCycle> cyclesWithoutLockedRows = cycles.Where(cycle => !cycle.HasLockedRow).ToList();
            // Only the locked-cycle check can have reported errors at this point, so a
            // CannotSplitCycles error returns before anything is placed.
            if (errorReporter.HasErrors)
            {
                return errorReporter;
            }

            // Locked cycles go first so their fixed positions and mix wells are taken before
            // unlocked cycles compete for space.
            bool wasAbleToInsertAllLockedCycles = this.TryPlaceAllLockedCycles(cycleHandler, lockedCyclesPerTray, errorReporter);
            // Captured now because later phases add further errors. This is the error re-reported
            // at the end if any phase fails.
            ErrorInfo earlierError = GetFinalErrorFromFailedCyclePlacement(errorReporter);
            ErrorInfo earlierGlobalError = errorReporterFactory.GlobalError;

            // The index is shared across trays. A failing cycle breaks out and is retried on the
            // next tray, and cycles already placed are not revisited. Example: with cycles c0, c1,
            // c2 and trays T1, T2, if c0 and c1 fit on T1 but c2 does not, c2 is tried on T2.
            var index = 0;
            IErrorReporter singleCycleErrors = null;

            foreach (WellGroupings tray in this.Trays)
            {
                for (; index < cyclesWithoutLockedRows.Count; index++)
                {
                    // Each trial reports into a fresh reporter, filtered to the cycle's own row
                    // ids, so a failed trial leaves the main reporter untouched and only its
                    // errors are inspected afterwards.
                    singleCycleErrors = new FilteringErrorReporter(
                        errorReporterFactory.Create(),
                        cyclesWithoutLockedRows[index].Rows.Select(r => r.Id));
                    // BacktrackOnError means a cycle that does not fit leaves the tray as it was
                    // before the attempt.
                    if (!this.TryPlaceUnlockedRowsFromCycle(
                        cyclesWithoutLockedRows[index],
                        cycleHandler,
                        tray,
                        singleCycleErrors,
                        Backtracking.BacktrackOnError))
                    {
                        break;
                    }
                }
            }

            // True only when the last tray also rejected the cycle at the current index.
            if (index < cyclesWithoutLockedRows.Count)
            {
                // Failed with the all-series configurations, reporting the error now 
                earlierError ??= GetFinalErrorFromFailedCyclePlacement(singleCycleErrors);
                earlierGlobalError ??= errorReporterFactory.GlobalError;

                // Best-effort phase: each remaining cycle is tried on each tray in turn until one
                // accepts it. Errors go to the main reporter, but only for that cycle's rows.
                for (; index < cyclesWithoutLockedRows.Count; index++)
                {
                    IErrorReporter filteringReporter = new FilteringErrorReporter(errorReporter, cyclesWithoutLockedRows[index].Rows.Select(r => r.Id));
                    foreach (WellGroupings tray in this.Trays)
                    {
                        if (this.TryPlaceUnlockedRowsFromCycle(
                            cyclesWithoutLockedRows[index],
                            cycleHandler,
                            tray,
                            filteringReporter,
                            Backtracking.IgnoreErrorsAndDontBacktrack))
                        {
                            break;
                        }
                    }
                }

                // Reported after the best-effort errors so it follows them in the reporter.
                errorReporter.ReportError(earlierError);
                // The captured global error is restored only if one existed. Otherwise the factory
                // keeps whatever the later phases set.
                if (earlierGlobalError != null)
                {
                    errorReporterFactory.GlobalError = earlierGlobalError;
                }
            }
            else
            {
                // Place all non-series rows in the end.
                this.TryReplaceAllNonSeriesRowsIfNeeded(errorReporter);
            }

            // A failed locked phase is reported even when every unlocked cycle fitted.
            if (!wasAbleToInsertAllLockedCycles)
            {
                errorReporter.ReportError(earlierError);
                if (earlierGlobalError != null)
                {
                    errorReporterFactory.GlobalError = earlierGlobalError;
                }
            }

            return errorReporter;
        }

        /// <summary>
        /// Returns the last reported error, or null when nothing was reported. An OutOfPositions
        /// error is turned into a CycleNotPlaceable for the same row, which is reported and then
        /// returned as the newest entry.
        /// </summary>
        private static ErrorInfo GetFinalErrorFromFailedCyclePlacement(IErrorReporter singleCycleErrors)
        {
            ErrorInfo earlierError = singleCycleErrors.AllReportedErrors.LastOrDefault();
            if (earlierError == null)
            {
                return null;
            }

            if (earlierError.ErrorType == ErrorType.OutOfPositions)
            {
                singleCycleErrors.ReportError(earlierError.RowId(), ErrorType.CycleNotPlaceable);
                earlierError = singleCycleErrors.AllReportedErrors.Last();
            }

            return earlierError;
        }

        /// <summary>
        /// Places each tray's locked cycles in two steps: first the fixed rows, then everything
        /// else those cycles pull in. Partial placements are kept.
        /// </summary>
        private bool TryPlaceAllLockedCycles(
            CycleHandler cycleHandler,
            List<IGrouping<WellGroupings, PositioningCycle>> lockedCyclesPerTray,
            IErrorReporter errorReporter)
        {
            foreach (IGrouping<WellGroupings, PositioningCycle> cyclesOnTray in lockedCyclesPerTray)
            {
                WellGroupings tray = cyclesOnTray.Key;
                // Mix-well and return-well rows join the locked rows, so they are placed before
                // any unlocked row of these cycles.
                IEnumerable<PositioningRow> lockedRows = cyclesOnTray
                    .SelectMany(cycle => cycle.Rows.Where(row => row.HasLockedPosition || row.IsMixWellRow || row.IsReturnWellRow));
                this.TryPlaceLockedRowsAndMixWellsInCycle(lockedRows, cycleHandler, tray, errorReporter);

                // All preconfigured positions has been placed, try to place the rows that needs to be booked
                // in the same cycles and the cycles they are connected to through series.
                foreach (PositioningCycle cycleOnTray in cyclesOnTray)
                {
                    // DontBacktrack keeps whatever did fit. Failures only leave errors in the main
                    // reporter.
                    this.TryPlaceUnlockedRowsFromCycle(
                        cycleOnTray,
                        cycleHandler,
                        tray,
                        errorReporter,
                        Backtracking.DontBacktrack);
                }
            }

            // Reflects every error in the reporter, not only ones added by this method.
            return !errorReporter.HasErrors;
        }

        /// <summary>
        /// Checks that all locked rows of a cycle lie on one tray, then groups the locked cycles by
        /// the tray holding their first locked row.
        /// </summary>
        private List<IGrouping<WellGroupings, PositioningCycle>> GetLockedCyclesGroupedPerTray(IEnumerable<PositioningCycle> cycles, IErrorReporter errorReporter)
        {
            IEnumerable<PositioningCycle> lockedCycles = cycles.Where(cycle => cycle.HasLockedRow);
            foreach (PositioningCycle cycle in lockedCycles)
            {
                var lockedRows = cycle.Rows.Where(row => row.HasLockedPosition).ToList();
                // A single locked row cannot conflict with another, so the check is skipped.
                if (lockedRows.Count == 1)
                {
                    continue;
                }

                // Several locked rows in the same cycle, needs to be on the same plate
                WellGroupings tray = this.Trays.First(t => t.TryGetGroup(lockedRows[0].Position, out _));
                foreach (PositioningRow row in lockedRows)
                {
                    if (!tray.TryGetGroup(row.Position, out _))
                    {
                        // No well group for the extra locked row is in the same tray
                        errorReporter.ReportError(row.Id, ErrorType.CannotSplitCycles);
                    }
                }
            }

            // A cycle whose extra locked rows lie elsewhere was already reported above. It is
            // still grouped under its first locked row's tray.
            return lockedCycles.GroupBy(cycle =>
            {
                PositioningRow rowOnTray = cycle.Rows.First(row => row.HasLockedPosition);
                return this.Trays.First(t => t.TryGetGroup(rowOnTray.Position, out _));
            }).ToList();
        }

        private bool TryReplaceAllNonSeriesRowsIfNeeded(IErrorReporter errorReporter)
        {
            foreach (WellGroupings tray in this.Trays)
            {
                // Since they do not all have same priority as series who needs to be replaced
                // we cannot rely on them being next to each other in the enumeration, so we need to make a 
                // better loop than simply enumerating them.
                List<PositioningRow> nonSeriesRows = tray.AllWellGroupsRecursively
                    .SelectMany(row => row.RemoveAllNonSeriesRows(NullBacktracker.Singleton))
                    .OrderByDescending(row => row.Priority)
                    .ToList();

                // All non-series rows of the tray were removed before this call, because ToList
                // forced the removal. They are re-placed together with rollback on failure and row
                // errors ignored. The first tray that fails stops the loop and reports
                // CycleNotPlaceable under row id int.MinValue.
                if (!this.TryPlaceAllRowsOrNoneInTray(nonSeriesRows, tray, IgnoreErrorsReporter.RowErrors, Backtracking.BacktrackOnError))
                {
                    return errorReporter.ReportErrorAndReturnFalse(int.MinValue, ErrorType.CycleNotPlaceable);
                }
            }

            return true;
        }

        /// <summary>
        /// Tries pooling first, then a normal placement in the candidate groups. The filter only
        /// applies to unlocked rows.
        /// </summary>
        private bool TryPlaceRowInTray(PositioningRow row, WellGroupings tray, Func<PositioningWellGroup, bool> wellGroupFilter, IErrorReporter errorReporter)
        {
            // Pooling candidates come from PooledSolutionPass. If none accepts, the row falls
            // through to normal placement.
            if (row.Group.AllowPooling && !row.HasLockedPosition)
            {
                if (this.TryPoolRowIntoWells(row, this.GetWellsForPooling(row, tray), errorReporter))
                {
                    return true;
                }
            }

            // A locked row may only go to the group at its fixed position. An unlocked row gets
            // the pass order narrowed by the filter.
            IEnumerable<PositioningWellGroup> wellGroupsInPrioOrder = !row.HasLockedPosition
                ? this.GetWellsInPrioritizedOrder(row, wellGroupFilter, tray)
                : GetWellsForLockedPlacement(row, tray);

            return this.TryPlaceRowInWells(row, tray, wellGroupsInPrioOrder, errorReporter);
        }

        /// <summary>
        /// The first group that accepts the pooled request wins. Returns false when the sequence is
        /// empty or every group refuses.
        /// </summary>
        private bool TryPoolRowIntoWells(
            PositioningRow row,
            IEnumerable<PositioningWellGroup> wellGroupsInPrioOrder,
            IErrorReporter errorReporter)
        {
            foreach (PositioningWellGroup wellGroup in wellGroupsInPrioOrder)
            {
                var positioningRequest = new PositioningRequest(row, row.GetVolume(errorReporter));
                if (wellGroup.TryPool(positioningRequest, this.Backtracker, errorReporter))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries each candidate group in order: add or pool directly, or else evict a
        /// lower-priority well and retry, undoing the eviction if that fails.
        /// </summary>
        private bool TryPlaceRowInWells(
            PositioningRow row,
            WellGroupings tray,
            IEnumerable<PositioningWellGroup> wellGroupsInPrioOrder,
            IErrorReporter errorReporter)
        {
            var volume = row.GetVolume(errorReporter);

            // Unlocked mix rows are checked up front. Example: candidate groups with MaxMixVolume
            // 500 and 1000 and a volume of 1200 give TooLargeMixVolume, because 1000 < 1200.
            if (row.IsMixWellRow && !row.HasLockedPosition)
            {
                if (!wellGroupsInPrioOrder.Any())
                {
                    return errorReporter.ReportErrorAndReturnFalse(row.Id, ErrorType.MixNotSupportedInPlate);
                }

                if (wellGroupsInPrioOrder.Max(g => g.MaxMixVolume) < volume)
                {
                    // The mix vial group has no vial that can hold the volume.
                    return errorReporter.ReportErrorAndReturnFalse(row.Id, ErrorType.TooLargeMixVolume);
                }
            }

            foreach (PositioningWellGroup wellGroup in wellGroupsInPrioOrder)
            {
                var positioningRequest = new PositioningRequest(row, volume);
                if (wellGroup.TryPoolOrAddNew(positioningRequest, this.Backtracker, errorReporter))
                {
                    return true;
                }

                // Save point taken before the eviction, so its removals and re-placements can be
                // undone as a whole.
                Timestamp rollback = this.Backtracker.CurrentTime;
                if (this.TryMovingLeastPriorizedWellRowAndThenPlaceRow(wellGroup, positioningRequest, tray))
                {
                    return true;
                }

                this.Backtracker.BacktrackTo(rollback);
            }

            // Locked rows fail here without a report. Other rows report, in order of precedence:
            // mix rows MixNotSupportedInPlate, return-well rows OutOfPositions, rows in a cycle
            // with a locked row UnableToPlaceUnlockedRowInLockedCycle, and all others
            // OutOfPositions.
            return row.HasLockedPosition
                ? false
                : errorReporter.ReportErrorAndReturnFalse(
                    row.Id,
                    row.IsMixWellRow ? ErrorType.MixNotSupportedInPlate : row.IsReturnWellRow ? ErrorType.OutOfPositions : row.IsInCycleWithLockedRow ? ErrorType.UnableToPlaceUnlockedRowInLockedCycle : ErrorType.OutOfPositions);
        }

       /// <summary>
       /// Keeps only groups whose wells have exactly the given dead volume.
       /// </summary>
       private static Func<PositioningWellGroup, bool> RequireSpecificDeadVolume(int volume)
        {
            return wells => wells.WellDeadVolume == volume;
        }

        /// <summary>
        /// Empties the group's least-prioritized well, places the request there, then re-places the
        /// removed rows elsewhere in the tray. Returns false at the first step that fails and
        /// leaves rollback to the caller.
        /// </summary>
        private bool TryMovingLeastPriorizedWellRowAndThenPlaceRow(
            PositioningWellGroup wellGroup,
            PositioningRequest request,
            WellGroupings tray)
        {
            // The limit is one below the incoming row's priority. Example: a row of priority 5
            // passes 4 as the maximum priority that may be removed.
            if (!this.TryRemoveLeastPriorizedWellRowFromWellGroup(wellGroup, request.Row.Priority - 1, out IEnumerable<PositioningRequest> removedRows))
            {
                return false;
            }

            // Errors from this trial go to IgnoreErrorsReporter, so they are not recorded.
            if (!wellGroup.TryPoolOrAddNew(request, this.Backtracker, IgnoreErrorsReporter.RowErrors))
            {
                return false;
            }

            // Try to place the rows that were removed from the group
            foreach (PositioningRequest removedRequest in removedRows)
            {
                PositioningRow removedRow = removedRequest.Row;
                // A displaced mix row may only move to a group whose dead volume matches the group
                // it was taken from.
                Func<PositioningWellGroup, bool> tagFilter = removedRow.IsMixWellRow
                    ? RequireSpecificDeadVolume(wellGroup.WellDeadVolume)
                    : AlwaysTrueFilter;
                // Re-placement can itself evict further wells, because it goes back through
                // TryPlaceRowInTray.
                if (!this.TryPlaceRowInTray(removedRow, tray, tagFilter, IgnoreErrorsReporter.RowErrors))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Marks every row as positioned before placing it. Rows that then fail to place are still
        /// skipped by later unlocked passes.
        /// </summary>
        private bool TryPlaceLockedRowsAndMixWellsInCycle(
            IEnumerable<PositioningRow> rows,
            CycleHandler handler,
            WellGroupings tray,
            IErrorReporter errorReporter)
        {
            foreach (PositioningRow row in rows)
            {
                handler.MarkAsPositioned(row);
            }

            return this.TryPlaceAllRowsInTray(rows, tray, errorReporter, Backtracking.DontBacktrack);
        }

        /// <summary>
        /// Places the unlocked, not-yet-positioned rows of the cycle and of every cycle the handler
        /// links to it, as one unit.
        /// </summary>
        private bool TryPlaceUnlockedRowsFromCycle(
            PositioningCycle cycle,
            CycleHandler handler,
            WellGroupings tray,
            IErrorReporter errorReporter,
            Backtracking backtrack)
        {
            IEnumerable<PositioningCycle> cyclesToPlaceTogether = handler.GetAllCyclesLinkedToCycle(cycle);
            // Rows already handled, including the fixed rows placed earlier, are left out.
            IOrderedEnumerable<PositioningRow> rows = cyclesToPlaceTogether
                .SelectMany(c => c.Rows)
                .Where(row => !row.HasLockedPosition && !handler.IsAlreadyPositioned(row))
                .OrderByDescending(row => row.Priority);

            bool allWasPlaced = this.TryPlaceAllRowsOrNoneInTray(rows, tray, errorReporter, backtrack);

            // Linked cycles count as visited only when every one of their rows fitted.
            if (allWasPlaced)
            {
                foreach (PositioningCycle linkedCycle in cyclesToPlaceTogether)
                {
                    handler.MarkAsVisited(linkedCycle);
                }
            }

            return allWasPlaced;
        }

        /// <summary>
        /// Places rows in a fixed order. The backtrack mode decides what a failure undoes and
        /// whether the method returns false.
        /// </summary>
        private bool TryPlaceAllRowsOrNoneInTray(IEnumerable<PositioningRow> rows, WellGroupings tray, IErrorReporter errorReporter, Backtracking backtrack)
        {
            var allWasPlaced = true;
            Timestamp startTimestamp = this.Backtracker.CurrentTime;

            // Mix-well rows come first, then locked rows, then return-well rows, then higher
            // priority. The incoming order only breaks ties.
            IOrderedEnumerable<PositioningRow> rowsToPosition = rows.OrderByDescending(r => r.IsMixWellRow)
                .ThenByDescending(r => r.HasLockedPosition)
                .ThenByDescending(r => r.IsReturnWellRow)
                .ThenByDescending(r => r.Priority);

            foreach (PositioningRow row in rowsToPosition)
            {
                if (!this.TryPlaceRowInTray(row, tray, AlwaysTrueFilter, errorReporter))
                {
                    // Undo everything placed since this call started.
                    if (backtrack == Backtracking.BacktrackOnError)
                    {
                        this.Backtracker.BacktrackTo(startTimestamp); 
                        return false;
                    }
                    
                    // Keep earlier placements and stop at the first failure.
                    if (backtrack == Backtracking.DontBacktrack)
                    {
                        return false; // Do not backtrack. Cache needs to live even if this didn't fit on the plate.
                    }
                    
                    // Rolls back and fails when the failing row is a mix row or no earlier row has
                    // failed.
                    if (backtrack == Backtracking.IgnoreErrorsAndDontBacktrack && (row.IsMixWellRow || allWasPlaced))
                    {
                        // Mix vial rows do not have soft constraints, so they are the only required rows.
                        this.Backtracker.BacktrackTo(startTimestamp);
                        return false;
                    }

                    allWasPlaced = false;
                }
                else
                {
                    // It might have changed the result for wells in the tray, lets clean the cache.
                    this.TrayPasses[tray].LastTrayChange = this.Backtracker.CurrentTime;
                }
            }

            // Reached when the loop finishes, and returns true regardless of allWasPlaced.
            return true;
        }

        /// <summary>
        /// Unlike the all-or-none variant, this keeps trying the remaining rows after a failure and
        /// never rolls back. Return-well rows get no ordering of their own here.
        /// </summary>
        private bool TryPlaceAllRowsInTray(IEnumerable<PositioningRow> rows, WellGroupings tray, IErrorReporter errorReporter, Backtracking backtrack)
        {
            var allWasPlaced = true;
            IOrderedEnumerable<PositioningRow> rowsToPosition = rows
                .OrderByDescending(r => r.IsMixWellRow).ThenByDescending(r => r.HasLockedPosition).ThenByDescending(r => r.Priority);

            foreach (PositioningRow row in rowsToPosition)
            {
                // Compound &= on bool does not short-circuit, so every row is still attempted. The
                // timestamp update depends on the running result, so it happens only while every
                // row so far has been placed.
                if (allWasPlaced &= this.TryPlaceRowInTray(row, tray, AlwaysTrueFilter, errorReporter))
                {
                    // It might have changed the result for wells in the tray, lets clean the cache.
                    this.TrayPasses[tray].LastTrayChange = this.Backtracker.CurrentTime;
                }
            }

            return allWasPlaced;
        }

        /// <summary>
        /// A null result from the group means no well could be emptied within the priority limit.
        /// </summary>
        private bool TryRemoveLeastPriorizedWellRowFromWellGroup(
            PositioningWellGroup wellGroup,
            long maximumPriorityToRemove,
            out IEnumerable<PositioningRequest> removedRows)
        {
            removedRows = wellGroup.TryEmptyLeastPrioWell(maximumPriorityToRemove, this.Backtracker);
            return removedRows != null;
        }

        private IEnumerable<PositioningWellGroup> GetWellsInPrioritizedOrder(PositioningRow group, Func<PositioningWellGroup, bool> finalFilter, WellGroupings tray)
        {
            // The tray's own TrayTimestamps is passed so a caching pass can tell whether the tray
            // changed.
            IEnumerable<PositioningWellGroup> wellGroupsInPrioOrder = this.Pass.GetWellGroupsInPriorityOrderForGroup(tray, group, this.TrayPasses[tray]);
            // Compared by reference, so only the shared AlwaysTrueFilter instance skips the Where
            // wrapper.
            return finalFilter == AlwaysTrueFilter ? wellGroupsInPrioOrder : wellGroupsInPrioOrder.Where(finalFilter);
        }

        /// <summary>
        /// Pooling candidates always come from PooledSolutionPass, independent of the injected
        /// pass.
        /// </summary>
        private IEnumerable<PositioningWellGroup> GetWellsForPooling(PositioningRow group, WellGroupings tray)
        {
            return PooledSolutionPass.Instance.GetWellGroupsInPriorityOrderForGroup(tray, group, this.TrayPasses[tray]);
        }

        /// <summary>
        /// Yields the single group at the row's fixed position, or an empty sequence if the tray
        /// has none. An empty sequence makes TryPlaceRowInWells fail.
        /// </summary>
        private static IEnumerable<PositioningWellGroup> GetWellsForLockedPlacement(PositioningRow row, WellGroupings tray)
        {
            if (!tray.TryGetGroup(row.Position, out PositioningWellGroup group))
            {
                return Enumerable.Empty<PositioningWellGroup>();
            }

            IEnumerable<PositioningWellGroup> groups = new[] { group };
            return groups;
        }

        public override string ToString()
        {
            return "Positioning pass " + this.Pass.GetType().Name;
        }

        /// <summary>
        /// One shared instance, so GetWellsInPrioritizedOrder can recognise it by reference.
        /// </summary>
        private static Func<PositioningWellGroup, bool> AlwaysTrueFilter { get; } = _ => true;

        /// <summary>
        /// Controls what TryPlaceAllRowsOrNoneInTray does when a row fails.
        /// </summary>
        private enum Backtracking
        {
            /// <summary>
            /// Roll back to the start of the call and fail.
            /// </summary>
            BacktrackOnError,
            /// <summary>
            /// Keep partial placements and fail.
            /// </summary>
            DontBacktrack,
            /// <summary>
            /// Roll back and fail on a mix-row failure or on the first failure.
            /// </summary>
            IgnoreErrorsAndDontBacktrack
        }
    }
}
