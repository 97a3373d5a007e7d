/*
 * Coordinates the update of a method's commands after the used and reference flow cells change. It
 * snapshots state from the old commands, then rewrites the flow paths of the new commands.
 * Depending on whether the used set grew or shrank, it then adds captures for expanded commands or
 * relocates captures. Each step comes paired with its own capture adder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater
{
    public static class MethodBuilderFlowCellUpdater
    {
        /// <summary>
        /// When the counts are equal, only the flow-path rewrite runs.
        /// </summary>
        public static void UpdateCommandFlowCells(
            IReadOnlyCollection<int> oldUseFlowCells,
            IReadOnlyCollection<int> oldReferenceFlowCells,
            IReadOnlyCollection<BaseCommand> oldAllCommands,
            IReadOnlyCollection<int> newUseFlowCells,
            IReadOnlyCollection<int> newReferenceFlowCells,
            IReadOnlyCollection<BaseCommand> newAllCommands,
            IReadOnlyCollection<AssayStepAndCaptureAdder> newAllStepsAndCaptureAdders,
            bool isPerformCaptureExpansion)
        {
            // Both snapshots are read from the old commands before UpdateCommandModelsFlowPath
            // assigns new flow paths. This order matters: the capture handling below needs the
            // pre-change cells.
            var oldReferenceFlowCellCaptureCommands =
                MethodBuilderFlowCellExpansionCaptureAdder.OldReferenceFlowCellCaptureCommands(
                    oldAllCommands, 
                    oldReferenceFlowCells);

            var oldCaptureCommandIdsAndFlowCells =
                MethodBuilderFlowCellReductionCaptureCollector.OldCaptureCommandIdsAndFlowCells(oldAllCommands);

            MethodBuilderFlowCellHelper.UpdateCommandModelsFlowPath(
                oldUseFlowCells,
                newUseFlowCells,
                newAllCommands,
                out var expandedCommands);

            // Captures for expanded commands are added only when the set grew and the caller asked
            // for it.
            if (newUseFlowCells.Count > oldUseFlowCells.Count & isPerformCaptureExpansion)
            {
                CopyCaptureOfExpandedCommands(
                    newAllStepsAndCaptureAdders,
                    expandedCommands,
                    newUseFlowCells,
                    newReferenceFlowCells,
                    oldReferenceFlowCellCaptureCommands);
            }

            // Only a shrink triggers moving out-of-range captures.
            if (newUseFlowCells.Count < oldUseFlowCells.Count)
            {
                CollectCaptureCommandsInNearestNonReferenceFlowCell(
                    newAllStepsAndCaptureAdders,
                    newUseFlowCells,
                    newReferenceFlowCells,
                    oldCaptureCommandIdsAndFlowCells);
            }
        }

        private static void CopyCaptureOfExpandedCommands(
            IEnumerable<AssayStepAndCaptureAdder> allStepsAndCaptureAdders,
            IReadOnlyCollection<BaseCommand> expandedCommands,
            IReadOnlyCollection<int> newUsedFlowCells,
            IReadOnlyCollection<int> newReferenceFlowCells,
            IReadOnlyCollection<BaseCommand> oldReferenceFlowCellCaptureCommands)
        {
            // If nothing covered the whole old set, there are no captures to copy.
            if (!expandedCommands.Any())
            {
                return;
            }

            // Every step is paired with every expanded command, so the adder runs once per pair
            // using that step's own capture adder.
            foreach (var assayStepAndCaptureAdder in allStepsAndCaptureAdders)
            {
                foreach (var expandedCommand in expandedCommands)
                {
                    MethodBuilderFlowCellExpansionCaptureAdder.CopyCaptureOfExpandedCommand(
                        assayStepAndCaptureAdder.AssayStep,
                        expandedCommand,
                        newUsedFlowCells,
                        newReferenceFlowCells,
                        oldReferenceFlowCellCaptureCommands,
                        assayStepAndCaptureAdder.CaptureAdder);
                }
            }
        }

        private static void CollectCaptureCommandsInNearestNonReferenceFlowCell(
            IEnumerable<AssayStepAndCaptureAdder> allStepsAndCaptureAdders,
            IReadOnlyCollection<int> newUsedFlowCells,
            IReadOnlyCollection<int> newReferenceFlowCells,
            Dictionary<Guid, int[]> oldCaptureCommandIdsAndFlowCells)
        {
            foreach (var assayStepAndCaptureAdder in allStepsAndCaptureAdders)
            {
                MethodBuilderFlowCellReductionCaptureCollector.CollectCaptureCommandsInNearestNonReferenceFlowCell(
                    assayStepAndCaptureAdder.AssayStep,
                    newUsedFlowCells,
                    newReferenceFlowCells,
                    oldCaptureCommandIdsAndFlowCells);
            }
        }

        /// <summary>
        /// Flattens one level: each top-level step is followed by its direct children. Children of
        /// child steps are not included.
        /// </summary>
        public static List<AssayStep> GetAllStepsAndChildren(Method method)
        {
            var allAssaySteps = new List<AssayStep>();
            foreach (var step in method.AssaySteps)
            {
                allAssaySteps.Add(step);
                allAssaySteps.AddRange(step.ChildSteps);
            }

            return allAssaySteps;
        }
    }

    /// <summary>
    /// Pairs a step with the capture adder used for that step, so expansion can add captures per
    /// step.
    /// </summary>
    public class AssayStepAndCaptureAdder
    {
        public AssayStep AssayStep { get; }

        public ICaptureAdder CaptureAdder { get; }

        public AssayStepAndCaptureAdder(AssayStep assayStep, ICaptureAdder captureAdder)
        {
            AssayStep = assayStep;
            CaptureAdder = captureAdder;
        }
    }
}
