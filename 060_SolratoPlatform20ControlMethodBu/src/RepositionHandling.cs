/*
 * Plans and applies moves of vial rows within a method's hotel. TryGetRepositioningRequests maps a
 * selected block of source rows onto a target rack by shifting the whole block, so the clicked
 * source row lands as close to the clicked target as the target rack allows. PositionsCanBeMoved
 * checks the source selection, and CanBeMoved checks each planned request. Move then unlocks the
 * affected destination rows or cycles, locks the source command rows onto their targets, and
 * reruns positioning. Move does not call either check itself. When the method is GxP-published,
 * positions used by GxP-locked steps are refused throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class RepositionHandling
    {
        public RepositionHandling(Method method, IPositioningHandler positioningHandler, bool isGxpPublished, Solrato.Platform20.Common.Positioning.RackPositions.MultiNeedle needles)
        {
            Method = method ?? throw new ArgumentNullException(nameof(method));
            PositioningHandler = positioningHandler ?? throw new ArgumentNullException(nameof(positioningHandler));
            IsGxpPublished = isGxpPublished;
            Needles = needles ?? throw new ArgumentNullException(nameof(needles));
            // The hotel is read once here, and every vial and rack lookup below goes through this
            // captured reference.
            Hotel = method.Hotel ?? throw new ArgumentException("The methods hotel cannot be null", nameof(method));
        }

        private Method Method { get; }
        private IPositioningHandler PositioningHandler { get; }
        private bool IsGxpPublished { get; }
        public Solrato.Platform20.Common.Positioning.RackPositions.MultiNeedle Needles { get; }
        private Solrato.Platform20.Common.Positioning.Hotel Hotel { get; }

        public ErrorsAndResult<IEnumerable<RepositioningRequest>> TryGetRepositioningRequests(
            IEnumerable<HotelPositionRow> positions,
            HotelPositionRow source,
            HotelPositionRow target)
        {
            // Holds every hotel position used by any step's command channels. Selected rows whose
            // defining position no command uses are dropped silently rather than rejected.
            var allUsedPositions = GetFilteredPositions(Method, step => true).ToHashSet();
            var selectedPositions = positions.Where(position => allUsedPositions.Contains(position.DefiningPosition));

            var errorBuilder = new ErrorBuilder();
            // The same-rack check runs on the filtered selection. An empty selection passes here
            // and is rejected by the next check.
            if (!AllRowsAreFromSameRack(selectedPositions))
            {
                return errorBuilder.BuildError<IEnumerable<RepositioningRequest>>(new ErrorMessage("All source positions must be from the same tray.", Severity.Error));
            }

            if (!selectedPositions.Any())
            {
                return errorBuilder.BuildError<IEnumerable<RepositioningRequest>>(new ErrorMessage("One or more positions are not valid", Severity.Error));
            }

            var targetRack = Hotel[target.DefiningPosition.GetRackPosition()];
            var guidingVial = targetRack.GetVial(target.DefiningPosition.Position);
            // Candidate target rows are those whose every vial has the same vial type as the vial
            // under the clicked target position.
            var allTargetPositions = targetRack
                .GetHotelPositionRows(Needles, target.DefiningPosition.GetRackPosition())
                .Where(row => row.Positions.All(p => targetRack.GetVial(p.Position).VialType == guidingVial.VialType))
                .ToList();

            var rows = GetInterval(selectedPositions, row => row.DefiningPosition.Position.Row);
            var sourceRow = source.DefiningPosition.Position.Row - rows.Min;
            var targetRows = GetInterval(allTargetPositions, row => row.DefiningPosition.Position.Row);
            var targetRow = target.DefiningPosition.Position.Row - targetRows.Min;
            // The block keeps the clicked source row's offset within it where possible, clamped so
            // the block starts no earlier than the first candidate row and ends no later than the
            // last. Example: selected rows 2..4, source clicked at row 3 (offset 1), candidate
            // rows 0..7, target clicked at row 6. The wanted start is 6-1=5, the clamp limit is
            // 8-3=5, so the relative delta is 5 and the total delta is 5-2+0=3, moving rows 2..4
            // to 5..7.
            var relativeRowDelta = Math.Min(Math.Max(0, targetRow - sourceRow), targetRows.Size - rows.Size);
            var totalRowDelta = relativeRowDelta - rows.Min + targetRows.Min;

            var columns = GetInterval(selectedPositions, row => row.DefiningPosition.Position.Column);
            var sourceColumn = source.DefiningPosition.Position.Column - columns.Min;
            var targetColumns = GetInterval(allTargetPositions, row => row.DefiningPosition.Position.Column);
            var targetColumn = target.DefiningPosition.Position.Column - targetColumns.Min;
            // Columns use the same clamping as rows, independently.
            var relativeColumnDelta = Math.Min(Math.Max(0, targetColumn - sourceColumn), targetColumns.Size - columns.Size);
            var totalColumnDelta = relativeColumnDelta - columns.Min + targetColumns.Min;

            // When the block is larger than the candidate area, the clamp above can give a
            // negative delta. This check and the next reject that case before any request is
            // built.
            if (rows.Size > targetRows.Size)
            {
                return errorBuilder.BuildError<IEnumerable<RepositioningRequest>>(new ErrorMessage("Not enough room to position", Severity.Error));
            }

            if (columns.Size > targetColumns.Size)
            {
                return errorBuilder.BuildError<IEnumerable<RepositioningRequest>>(new ErrorMessage("Not enough room to position", Severity.Error));
            }

            // Every selected row is shifted by the same row and column deltas, so the block keeps
            // its shape. Each target row is built at the shifted vial position on the target rack.
            var requests = selectedPositions.Select(pos => new RepositioningRequest(
                    pos,
                    targetRack.GetHotelPositionRow(
                            new VialPosition(pos.DefiningPosition.Position.Row + totalRowDelta, pos.DefiningPosition.Position.Column + totalColumnDelta), Needles,
                            target.DefiningPosition.GetRackPosition()))
                ).ToList();
            return errorBuilder.Build<IEnumerable<RepositioningRequest>>(requests);
        }

        /// <summary>
        /// LINQ Min and Max each enumerate the sequence and throw on an empty one. The selection is
        /// already known to be non-empty when this is called.
        /// </summary>
        private static IntegerInterval GetInterval<T>(IEnumerable<T> vial, Func<T, int> extractor)
        {
            return new IntegerInterval(vial.Min(extractor), vial.Max(extractor));
        }

        /// <summary>
        /// Unlike TryGetRepositioningRequests, this checks the rows as given, without first
        /// dropping positions no command uses. The group check reads the vial at each row's
        /// defining position.
        /// </summary>
        public bool PositionsCanBeMoved(IEnumerable<HotelPositionRow> rows)
        {
            var allPositions = rows.Select(row => row.DefiningPosition).ToList();
            if (!AllRowsAreFromSameRack(rows)
                || !AllVialsAreFromSameGroup(rows.Select(row => Hotel.GetVial(row.DefiningPosition))))
            {
                return false;
            }

            if (allPositions.Any(Method.PositioningSettings.IsPositionExcluded))
            {
                return false;
            }

            if (IsGxpPublished)
            {
                // Only positions used by GxP-locked steps are collected here. Positions of
                // unlocked steps stay movable in a published method.
                var allLockedPositions = GetFilteredPositions(Method, step => step.IsGxPLocked).ToHashSet();
                if (allPositions.Any(allLockedPositions.Contains))
                {
                    return false;
                }
            }

            // The rows have passed every check above, so the result now depends only on the
            // method. A published immobilization method refuses all moves, and any other method
            // allows them.
            return !IsGxpPublished || !Method.IsImmobilization;
        }

        /// <summary>
        /// Returns the first failing request's message, or null when every request passes or the
        /// sequence is empty. The locked-position set is built once and shared by all requests.
        /// </summary>
        public string CanBeMoved(IEnumerable<RepositioningRequest> repositionings)
        {
            var allLockedPositions = GetFilteredPositions(Method, step => step.IsGxPLocked).ToHashSet();
            foreach (var repositioning in repositionings)
            {
                var message = CanBeMoved(repositioning, allLockedPositions);
                if (message != null)
                {
                    return message;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks run in a fixed order, so a request failing several rules reports the first: mix
        /// support, excluded target, volume, then GxP lock.
        /// </summary>
        private string CanBeMoved(RepositioningRequest repositioning, HashSet<HotelPosition> allLockedPositions)
        {
            var source = Hotel.GetVial(repositioning.Source.DefiningPosition);
            var destination = Hotel.GetVial(repositioning.Target.DefiningPosition);

            if (source.VialContent.PositionRowType == PositionRowType.MixPosition && !destination.VialType.IsMixSupported)
            {
                return "Mix not allowed";
            }

            if (Method.PositioningSettings.IsPositionExcluded(repositioning.Target.DefiningPosition))
            {
                return "One or more destination positions are excluded";
            }

            if (source.VialContent.PositionRowType != PositionRowType.MixPosition)
            {
                // Compares usable capacity above the minimum volume. Example: a destination with
                // max 1500 and min 100 offers 1400, and a source holding 1000 with min 100 needs
                // 900, so the request passes.
                if (destination.MaxVolume - destination.MinVolume < source.Volume - source.MinVolume)
                {
                    return "Not enough Volume";
                }
            }
            else
            {
                // Mix content is checked against the destination's mix maximum instead of its
                // plain maximum.
                if (destination.MixMaxVolume - destination.MinVolume < source.Volume - source.MinVolume)
                {
                    return "Not enough Volume for Mix";
                }
            }

            if (IsGxpPublished)
            {
                // Only the target is checked here. Locked source positions are refused by
                // PositionsCanBeMoved and Move.
                if (allLockedPositions.Contains(repositioning.Target.DefiningPosition))
                {
                    return "Position locked by developer";
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null on success or a message on refusal, the same convention as CanBeMoved. Tray
        /// indexes come from the first request only, and First throws when the sequence is empty.
        /// </summary>
        public string Move(IEnumerable<RepositioningRequest> rows)
        {
            var sourceTrayIndex = rows.First().Source.DefiningPosition.TrayIndex;
            var destinationTrayIndex = rows.First().Target.DefiningPosition.TrayIndex;

            // Takes every position of each source row, not only the defining one, so every vial
            // the rows cover must be in use.
            var allSelectedPositions = rows.SelectMany(row => row.Source.Positions).ToList();
            var allUsedPositions = GetFilteredPositions(Method, step => true).ToHashSet();
            if (!allSelectedPositions.All(allUsedPositions.Contains))
            {
                return "One or more positions are not valid";
            }

            IEnumerable<CycleInstance> cycles;
            IEnumerable<ICommandPositionRow> commandRows;
            IEnumerable<CycleDataRow> cycleDataRows;
            if (IsGxpPublished)
            {
                var allLockedPositions = GetFilteredPositions(Method, step => step.IsGxPLocked).ToHashSet();
                if (allSelectedPositions.Any(allLockedPositions.Contains))
                {
                    return "One or more positions are gxp locked";
                }
            }

            cycles = Method.AllStepsRecursively().SelectMany(step => step.TotalCycleRunCollection);
            commandRows = cycles.SelectMany(inst => inst.CycleDataRow.TotalCommandCycleDataList()).SelectMany(ccd => ccd.PositionRows);
            // Maps each solution position to the command rows that have a channel on it. A row
            // with several channels on the same position appears that many times in its list.
            var positionToPositionRows = commandRows
                .SelectMany(pr => pr.Channels.Select(ch => (ch.SolutionPosition, pr)))
                .GroupBy(pr => pr.SolutionPosition)
                .ToDictionary(e => e.Key, e => e.Select(pr => pr.pr).ToList());

            // Maps each solution position to the distinct cycle instances whose commands use it.
            var positionToCycles = cycles
                .SelectMany(cycle => cycle.CycleDataRow.TotalCommandCycleDataList().SelectMany(ccd => ccd.PositionRows).SelectMany(pr => pr.Channels)
                    .Select(ch => ch.SolutionPosition).Select(pos => (pos, cycle)))
                .GroupBy(c => c.pos)
                .ToDictionary(x => x.Key, x => x.Select(c => c.cycle).Distinct().ToList());
            // Collects the distinct cycle data rows behind the selected positions. The indexer
            // throws if a selected position has no entry in the map.
            cycleDataRows = allSelectedPositions.SelectMany(pos => positionToCycles[pos]).Select(inst => inst.CycleDataRow).Distinct();

            // Destination rows are unlocked before any source row is locked onto them. Otherwise
            // the lock below would be immediately reset on rows now sharing the destination.
            UnlockAllNonPoolableDestinationRows(rows, positionToPositionRows);
            // A move to another tray also resets the positioning of every cycle that uses a moved
            // position.
            if (sourceTrayIndex != destinationTrayIndex)
            {
                UnlockCycles(cycleDataRows);
            }

            foreach (var request in rows)
            {
                // Locks each command row on the source's defining position to the target's
                // defining position. The indexer throws if no command row uses that source
                // position.
                foreach (var commandPositionRow in positionToPositionRows[request.Source.DefiningPosition])
                {
                    commandPositionRow.LockToPosition(new InjectPosition(request.Target.DefiningPosition));
                }
            }

            // Positioning is rerun for the source tray only, after all locks are in place.
            PositioningHandler.RunPositioning(sourceTrayIndex);
            return null;
        }

        /// <summary>
        /// When a destination cannot pool with its source, the command rows already using that
        /// destination are unlocked. Positioning can then place them elsewhere instead of sharing
        /// the vial.
        /// </summary>
        private void UnlockAllNonPoolableDestinationRows(IEnumerable<RepositioningRequest> rows, Dictionary<InjectPosition, List<ICommandPositionRow>> positionToPositionRows)
        {
            foreach (var request in rows)
            {
                var (source, destination) = (request.Source.DefiningPosition, request.Target.DefiningPosition);
                var sourceRow = Hotel[source.GetRackPosition()].GetVialRow(source.Position, Needles);
                var destinationRow = Hotel[destination.GetRackPosition()].GetVialRow(destination.Position, Needles);
                if (!PoolableRows(sourceRow, destinationRow)
                    && positionToPositionRows.TryGetValue(destination, out var toUnlock))
                {
                    foreach (var positionRow in toUnlock)
                    {
                        positionRow.PositionLocked = false;
                        // If positions are locked and the position is not poolable then we need to reset the solution position to allow
                        // the new position to be used elsewhere.
                        if (Method.PositioningSettings.PositioningMode == PositioningMode.OnlyAutoPositionNewOrChangedRows)
                        {
                            foreach (var channel in positionRow.Channels)
                            {
                                channel.SolutionPosition = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rows can pool only if the destination vial is booked, belongs to the same group as the
        /// source with pooling allowed and enabled, has room for the source volume, and holds equal content
        /// vial by vial.
        /// </summary>
        private static bool PoolableRows(Solrato.Platform20.Common.Positioning.RackPositions.VialRow source, Solrato.Platform20.Common.Positioning.RackPositions.VialRow destination)
        {
            if (!destination.DefiningVial.IsBooked)
            {
                return false;
            }

            if (destination.DefiningVial.Group != source.DefiningVial.Group
                || !destination.DefiningVial.Group.PoolingAllowed || !destination.DefiningVial.Group.PoolingEnabled)
            {
                return false;
            }

            if (destination.DefiningVial.RemainingVolume < source.DefiningVial.Volume)
            {
                return false;
            }

            // Compares content index by index up to the destination's vial count. The source row
            // therefore needs at least as many vials as the destination row.
            for (var i = 0; i < destination.Vials.Count; i++)
            {
                if (!destination.Vials[i].VialContent.Equals(source.Vials[i].VialContent))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// One visited set is shared across all starting cycles, so a cycle reached from several of
        /// them is reset only once.
        /// </summary>
        private void UnlockCycles(IEnumerable<CycleDataRow> cycles)
        {
            var unlockedCycles = new HashSet<CycleDataRow>();
            var lookupTable = new SeriesAndCycleLookupTable(Method, PositioningHandler);
            foreach (var cycle in cycles)
            {
                UnlockCycle(cycle, unlockedCycles, lookupTable);
            }
        }

        private void UnlockCycle(CycleDataRow cycle, HashSet<CycleDataRow> unlockedCycles, SeriesAndCycleLookupTable lookupTable)
        {
            if (unlockedCycles.Contains(cycle))
            {
                return;
            }

            // The cycle is marked before resetting and recursing. This stops cycles that reach
            // each other through shared series from recursing forever.
            unlockedCycles.Add(cycle);
            cycle.ResetPositioning(true);
            // When concentration series must not be split, resetting one cycle resets every cycle
            // that shares a series with it, transitively. Example: A and B share series S, and B
            // and C share series T, so resetting A also resets B and C.
            if (Method.PositioningSettings.PreventSplitOfConcentrationSeries)
            {
                UnlockSeriesInCycle(cycle, unlockedCycles, lookupTable);
            }
        }

        private void UnlockSeriesInCycle(CycleDataRow cycle, HashSet<CycleDataRow> unlockedCycles, SeriesAndCycleLookupTable lookupTable)
        {
            var affectedCycles = lookupTable.GetSeriesInCycle(cycle).SelectMany(lookupTable.GetCyclesWithSeries);
            foreach (var unlockCycle in affectedCycles.Distinct())
            {
                UnlockCycle(unlockCycle, unlockedCycles, lookupTable);
            }
        }

        /// <summary>
        /// The filter applies only to the method's top-level assay steps. Bottle positions are
        /// skipped, and the result is lazy, so callers turn it into a HashSet before repeated
        /// lookups.
        /// </summary>
        private static IEnumerable<HotelPosition> GetFilteredPositions(Method method, Func<AssayStep, bool> stepFilter)
        {
            return method.AssaySteps
                .Where(stepFilter)
                .SelectMany(step => step.TotalCycleRunCollection)
                .SelectMany(inst => inst.CycleDataRow.TotalCommandCycleDataList())
                .SelectMany(ccd => ccd.PositionRows)
                .SelectMany(pr => pr.Channels)
                .Select(ch => ch.SolutionPosition)
                .Where(pos => !pos.IsBottle)
                .Select(pos => pos.HotelPosition)
                .Distinct();
        }

        private static bool AllRowsAreFromSameRack(IEnumerable<HotelPositionRow> positions)
        {
            // An empty sequence counts as one rack. TryGetRepositioningRequests rejects emptiness
            // separately.
            if (!positions.Any())
            {
                return true;
            }

            var rackPosition = positions.First().DefiningPosition.GetRackPosition();
            return positions.Select(pos => pos.DefiningPosition).All(pos => pos.GetRackPosition() == rackPosition);
        }

        private static bool AllVialsAreFromSameGroup(IEnumerable<Solrato.Platform20.Common.Positioning.RackPositions.Vial> vials)
        {
            if (!vials.Any())
            {
                return true;
            }

            // Empty vials have no group. A move drops the positions that no command uses, so they
            // do not count here.
            var first = vials.FirstOrDefault(vial => vial.Group != null);
            // If no vial has a group, the vials count as one group.
            return first == null || vials.All(vial => vial.Group == null || vial.Group == first.Group);
        }
    }
}
