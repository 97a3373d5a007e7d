/*
 * Handles capture commands when the number of used flow cells shrinks. A snapshot of every capture
 * command's flow cells is taken by unique id before paths are rewritten. Later, each capture in a
 * step's cycle template is compared with that snapshot. A capture whose old cells fell outside the
 * new used range is moved to a single nearest non-reference flow cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater
{
    public static class MethodBuilderFlowCellReductionCaptureCollector
    {
        /// <summary>
        /// ToDictionary throws if two capture commands share a UniqueId.
        /// </summary>
        public static Dictionary<Guid, int[]> OldCaptureCommandIdsAndFlowCells(IReadOnlyCollection<BaseCommand> allCommands)
        {
            return allCommands
                .Where(c => c is CaptureCommand)
                .ToDictionary(d => d.UniqueId, d => d.FlowPathValue.FlowCellsInOrder);
        }

        /// <summary>
        /// Only commands in the step's CycleTemplate.CommandList are visited.
        /// </summary>
        public static void CollectCaptureCommandsInNearestNonReferenceFlowCell(
            AssayStep assayStep,
            IReadOnlyCollection<int> newUsedFlowCells,
            IReadOnlyCollection<int> newReferenceFlowCells,
            Dictionary<Guid, int[]> oldCaptureCommandIdsAndFlowCells)
        {
            foreach (var captureCommand in GetCaptureCommands(assayStep).ToList())
            {
                // Throws KeyNotFoundException if a capture command has no entry in the snapshot.
                var oldCaptureFlowCellsInOrder = oldCaptureCommandIdsAndFlowCells[captureCommand.UniqueId];
                UpdateFlowPathOfCaptureCommands(
                    captureCommand,
                    oldCaptureFlowCellsInOrder,
                    newUsedFlowCells,
                    newReferenceFlowCells);
            }
        }

        private static IEnumerable<CaptureCommand> GetCaptureCommands(AssayStep assayStep)
        {
            var captureCommands = new List<CaptureCommand>();
            foreach (var command in assayStep.CycleTemplate.CommandList)
            {
                if (command is CaptureCommand captureCommand)
                {
                    captureCommands.Add(captureCommand);
                }
            }

            return captureCommands;
        }

        private static void UpdateFlowPathOfCaptureCommands(
            CaptureCommand captureCommand,
            int[] oldCaptureFlowCellsInOrder,
            IReadOnlyCollection<int> newUsedFlowCells,
            IReadOnlyCollection<int> newReferenceFlowCells)
        {
            var newFlowCell = 0;
            // Requires at least one non-reference used cell, since First and Last throw on an
            // empty list.
            var newCaptureFlowCells = newUsedFlowCells.Where(f => !newReferenceFlowCells.Contains(f)).OrderBy(f => f).ToList();
            var minNewCaptureFC = newCaptureFlowCells.First();
            var maxNewCaptureFC = newCaptureFlowCells.Last();

            var lastNeedsToBeMovedToNearestNonReferenceFC = false;
            // Edges are read in collection order from the used list. If the old run overflows both
            // ends, the lower-edge branch runs second and wins.
            if (oldCaptureFlowCellsInOrder.Last() > newUsedFlowCells.Last())
            {
                lastNeedsToBeMovedToNearestNonReferenceFC = true;
                newFlowCell = maxNewCaptureFC;
            }

            // For used [3,4,5,6] with reference [3], the capture cells are [4,5,6], so an old
            // capture on [1] moves to [4].
            if (oldCaptureFlowCellsInOrder.First() < newUsedFlowCells.First())
            {
                lastNeedsToBeMovedToNearestNonReferenceFC = true;
                newFlowCell = minNewCaptureFC;
            }

            // A capture whose old cells stayed within the new range keeps its already-rewritten
            // flow path.
            if (!lastNeedsToBeMovedToNearestNonReferenceFC)
            {
                return;
            }

            var flowPathValue = new FlowPathValue(new[] { newFlowCell });
            captureCommand.FlowPathValue = flowPathValue;
        }
    }
}
