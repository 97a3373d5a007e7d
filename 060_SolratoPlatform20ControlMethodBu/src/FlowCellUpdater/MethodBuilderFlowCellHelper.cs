/*
 * Rewrites command flow paths when the set of used flow cells changes, and picks a reference
 * flow-cell selection for a new instrument flow path. UpdateCommandModelsFlowPath replaces each
 * command's FlowPathValue using NewFlowPathValue. Through IsExpandCommand, it also reports the
 * commands that covered every old cell while the set grew. GetDefaultReferenceFlowCells tries an
 * exact shape match first, then falls back to selections of the same or slightly smaller size.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.Interfaces.MultiSystem;

namespace Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater
{
    public static class MethodBuilderFlowCellHelper
    {
        /// <summary>
        /// Commands are changed in place. expandedCommands collects the commands that spanned the
        /// whole old set when the new set is larger, so callers can add captures for them.
        /// </summary>
        public static void UpdateCommandModelsFlowPath(
            IEnumerable<int> oldUsedFlowCells,
            IEnumerable<int> newUsedFlowCells,
            IReadOnlyCollection<BaseCommand> commandList,
            out List<BaseCommand> expandedCommands)
        {
            expandedCommands = new List<BaseCommand>();
            var oldUsedFlowCellsList = oldUsedFlowCells.ToList();
            var newUsedFlowCellsList = newUsedFlowCells.ToList();
            foreach (var command in commandList)
            {
                var selectedFlowCellsCount = command.FlowPathValue.FlowCellsInOrder.Length;
                // A command with an empty flow path keeps it unchanged, but it still goes through
                // the expansion check.
                if (selectedFlowCellsCount > 0)
                {
                    var firstSelectedFlowCell = command.FlowPathValue.FlowCellsInOrder.First();
                    command.FlowPathValue = NewFlowPathValue(
                        oldUsedFlowCellsList,
                        newUsedFlowCellsList,
                        firstSelectedFlowCell,
                        selectedFlowCellsCount);
                }

                // This uses the command's original cell count, read before its flow path was
                // replaced.
                if (IsExpandCommand(selectedFlowCellsCount, oldUsedFlowCellsList.Count, newUsedFlowCellsList.Count))
                {
                    expandedCommands.Add(command);
                }
            }
        }

        /// <summary>
        /// Maps a command's old selection onto the new used list. The result is a contiguous run of
        /// the new list, chosen by where the first selected cell lands.
        /// </summary>
        private static FlowPathValue NewFlowPathValue(
            List<int> oldUsedFlowCellsList,
            List<int> newUsedFlowCellsList,
            int firstSelectedFlowCell,
            int selectedFlowCellsCount)
        {
            var oldFlowCellCount = oldUsedFlowCellsList.Count;
            var newFlowCellCount = newUsedFlowCellsList.Count;
            // With equal counts the mapping is purely positional. For old [1,2,3,4], new
            // [5,6,7,8], first cell 2 and count 2, the index is 1, giving [6,7].
            if (newFlowCellCount == oldFlowCellCount)
            {
                var index = oldUsedFlowCellsList.IndexOf(firstSelectedFlowCell);
                return new FlowPathValue(newUsedFlowCellsList.GetRange(index, selectedFlowCellsCount).ToArray());
            }

            var startingCycleNumber = newUsedFlowCellsList.IndexOf(firstSelectedFlowCell);
            // A command that covered every old cell is widened to the whole new list.
            if (IsExpandCommand(selectedFlowCellsCount, oldFlowCellCount, newFlowCellCount))
            {
                startingCycleNumber = 0;
                selectedFlowCellsCount = newUsedFlowCellsList.Count;
            }

            // The first cell is missing from the new list. It is placed near the top or bottom
            // edge, and its parity picks between the last two or first two positions. For new
            // [1,2,3,4], cell 6 starts at 3 - 0 = 3 and cell 5 starts at 3 - 1 = 2. Below the
            // minimum, even cells start at 1 and odd cells at 0.
            if (startingCycleNumber < 0)
            {
                if (firstSelectedFlowCell > newUsedFlowCellsList.Max())
                {
                    // flowcell > hightest flowcell
                    startingCycleNumber = newFlowCellCount > 1
                        ? (newFlowCellCount - 1) - (firstSelectedFlowCell % 2)
                        : 0;
                }
                else if (firstSelectedFlowCell < newUsedFlowCellsList.Min())
                {
                    // flowcell < lowest flowcell
                    startingCycleNumber = newFlowCellCount > 1
                        ? 1 - (firstSelectedFlowCell % 2)
                        : 0;
                }
            }

            // Halving 4 of 6 to 2 leaves the remaining cells divisible by 2.
            if (newFlowCellCount == 6 && selectedFlowCellsCount == 4)
            {
                // special handling of 6-1-1, which needs to be reduced 4 in sequencial capture,
                // because after 6 to 4, the rest will no longer be divivisible by 2
                selectedFlowCellsCount = 2;
            }

            // Trims the run so GetRange stays inside the list. With 4 new cells, start 3 and count
            // 2, the count becomes 1.
            if (selectedFlowCellsCount > newFlowCellCount - startingCycleNumber)
            {
                selectedFlowCellsCount = newFlowCellCount - startingCycleNumber;
            }

            return new FlowPathValue(newUsedFlowCellsList.GetRange(startingCycleNumber, selectedFlowCellsCount).ToArray());
        }

        /// <summary>
        /// True only when the set grew and the command used exactly as many cells as the old set
        /// had.
        /// </summary>
        private static bool IsExpandCommand(
            int selectedFlowCellsCount,
            int oldCount,
            int newCount)
        {
            return newCount > oldCount && selectedFlowCellsCount == oldCount;
        }

        /// <summary>
        /// Returns the first candidate of the new flow path that matches, or an empty list if none
        /// does. Candidates are tried in this order: same relative pattern, same count, one fewer,
        /// two fewer.
        /// </summary>
        public static IReadOnlyCollection<int> GetDefaultReferenceFlowCells(
            List<int> oldReferenceFlowCells,
            InstrumentFlowPath newInstrumentFlowPath)
        {
            var matchingReferenceFlowCellSelection =
                newInstrumentFlowPath.PossibleReferenceFlowCellsSelections.FirstOrDefault(
                    x => IsNormalizedEqual(x, oldReferenceFlowCells));
            if (matchingReferenceFlowCellSelection != null)
            {
                return matchingReferenceFlowCellSelection;
            }

            // some old selections simply don't fit, when there are expansions
            // like coming from 2-1-1 from P1 (2 < 4 flow cells), in this case
            // take the configured selection of reference flow cells from P2 (2)
            matchingReferenceFlowCellSelection =
                newInstrumentFlowPath.PossibleReferenceFlowCellsSelections.FirstOrDefault(
                    x => x.Count == oldReferenceFlowCells.Count);
            if (matchingReferenceFlowCellSelection != null)
            {
                return matchingReferenceFlowCellSelection;
            }

            // also do nearest equal amount when 8-2
            matchingReferenceFlowCellSelection =
                newInstrumentFlowPath.PossibleReferenceFlowCellsSelections.FirstOrDefault(
                    x => x.Count == oldReferenceFlowCells.Count - 1);
            if (matchingReferenceFlowCellSelection != null)
            {
                return matchingReferenceFlowCellSelection;
            }

            // also do nearest equal amount when 6-3
            matchingReferenceFlowCellSelection =
                newInstrumentFlowPath.PossibleReferenceFlowCellsSelections.FirstOrDefault(
                    x => x.Count == oldReferenceFlowCells.Count - 2);
            return matchingReferenceFlowCellSelection ?? new List<int>();
        }

        /// <summary>
        /// Comparison is order-sensitive, because SequenceEqual checks elements position by
        /// position.
        /// </summary>
        private static bool IsNormalizedEqual(
            IReadOnlyCollection<int> newReferenceFlowCells,
            List<int> oldReferenceFlowCells)
        {
            var newReferenceFCsNormalized = Normalize(newReferenceFlowCells);
            var oldReferenceFlowCellsNormalized = Normalize(oldReferenceFlowCells);
            return newReferenceFCsNormalized.SequenceEqual(oldReferenceFlowCellsNormalized);
        }

        /// <summary>
        /// Shifts values so the first element becomes 0, so [3,4] and [1,2] both become [0,1]. The
        /// shift is relative to the first element, not the smallest.
        /// </summary>
        private static IReadOnlyCollection<int> Normalize(IReadOnlyCollection<int> flowCells)
        {
            if (!flowCells.Any())
            {
                return flowCells;
            }

            var first = flowCells.First();
            return flowCells.Select(c => c - first).ToList();
        }
    }
}
