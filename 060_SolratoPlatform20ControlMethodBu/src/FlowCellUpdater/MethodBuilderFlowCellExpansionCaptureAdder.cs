/*
 * Adds and repositions capture commands when a command in an assay step's cycle template is
 * expanded onto new used and reference flow cells. CopyCaptureOfExpandedCommand gathers the
 * unbroken run of capture commands just before the expanded command and splits it by membership in
 * the old reference capture list, which OldReferenceFlowCellCaptureCommands builds. It then copies
 * normal-cell captures through the ICaptureAdder until enough exist, and rewrites the flow path of
 * every gathered capture. Copies are added to the template's command list and looked up there by
 * unique id.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater
{
    public static class MethodBuilderFlowCellExpansionCaptureAdder
    {
        /// <summary>
        /// Only the first flow cell of each capture's flow path is compared with the old reference
        /// cells.
        /// </summary>
        public static List<BaseCommand> OldReferenceFlowCellCaptureCommands(IReadOnlyCollection<BaseCommand> allCommands, IReadOnlyCollection<int> oldReferenceFlowCells) =>
            allCommands.Where(c => c is CaptureCommand && oldReferenceFlowCells.Contains(c.FlowPathValue.FlowCellsInOrder.First())).ToList();

        public static void CopyCaptureOfExpandedCommand(
            AssayStep assayStep,
            BaseCommand expandedCommand,
            IReadOnlyCollection<int> newUsedFlowCells,
            IReadOnlyCollection<int> newReferenceFlowCells,
            IReadOnlyCollection<BaseCommand> oldReferenceFlowCellCaptureCommands,
            ICaptureAdder captureAdder)
        {
            var missingCaptureCommandsInNormalFlowCells = GetPrecedingCaptureCommandsInNormalFlowCells(assayStep, expandedCommand, oldReferenceFlowCellCaptureCommands).ToList();
            var missingCaptureCommandsInReferenceFlowCells = GetPrecedingCaptureCommandsInReferenceFlowCells(assayStep, expandedCommand, oldReferenceFlowCellCaptureCommands).ToList();
            if (missingCaptureCommandsInNormalFlowCells.Any() || missingCaptureCommandsInReferenceFlowCells.Any())
            {
                // A reference-cell capture is copied only when no normal-cell capture comes before
                // the expanded command.
                CaptureCommand defaultCaptureCommandToCopy = missingCaptureCommandsInNormalFlowCells.Any()
                    ? missingCaptureCommandsInNormalFlowCells.Last()
                    : missingCaptureCommandsInReferenceFlowCells.Last();

                // This runs before the flow path updates so that the new copies get positions too.
                AddMissingCaptureCommandsAndUpdateFlowCells(
                    newUsedFlowCells,
                    newReferenceFlowCells,
                    missingCaptureCommandsInNormalFlowCells,
                    assayStep,
                    defaultCaptureCommandToCopy,
                    captureAdder);

                UpdateFlowPathOfCaptureCommands(
                    missingCaptureCommandsInNormalFlowCells,
                    newUsedFlowCells,
                    newReferenceFlowCells,
                    false);

                UpdateFlowPathOfCaptureCommands(
                    missingCaptureCommandsInReferenceFlowCells,
                    newUsedFlowCells,
                    newReferenceFlowCells,
                    true);
            }
        }

        private static void AddMissingCaptureCommandsAndUpdateFlowCells(
            IReadOnlyCollection<int> newUsedFlowCells,
            IReadOnlyCollection<int> newReferenceFlowCells,
            List<CaptureCommand> precedingCaptureCommands,
            AssayStep assayStep,
            CaptureCommand defaultCaptureCommandToCopy,
            ICaptureAdder captureAdder)
        {
            // Copy capture command enough times to avoid wasting spots and to make both spots in a flow path if there are more reference flow cells than currently was expanded. Do not copy for multi or zero position ref settings.
            int missingCaptureCommandCount = newReferenceFlowCells.Count == 0 ? 0 : newUsedFlowCells.Count - newReferenceFlowCells.Count - precedingCaptureCommands.Count;
            // Example: 4 used cells, 1 reference cell and 1 preceding normal capture give 4 - 1 -
            // 1 = 2 copies; a zero or negative count skips the loop.
            for (var i = 0; i < missingCaptureCommandCount; i++)
            {
                // After the first pass the list ends with the latest copy, so the default is used
                // only when the list started empty.
                var commandToCopy = precedingCaptureCommands.Any() ? precedingCaptureCommands.Last() : defaultCaptureCommandToCopy;
                var copyCaptureCommand = captureAdder.AddCopyOfCaptureAndClearPartially(commandToCopy.UniqueId);
                copyCaptureCommand.Comment = string.Empty; // Remove the duplicated comment
                // The copy is fetched from the command list by id and appended, so the loop's
                // source and the later flow path update both include it.
                precedingCaptureCommands.Add((CaptureCommand)GetCommand(assayStep, copyCaptureCommand.UniqueId));
            }
        }

        private static IEnumerable<CaptureCommand> GetPrecedingCaptureCommandsInNormalFlowCells(AssayStep assayStep, BaseCommand expandedCommand, IReadOnlyCollection<BaseCommand> oldReferenceFlowCellCaptureCommands)
        {
            return GetPrecedingCaptureCommands(assayStep, expandedCommand, oldReferenceFlowCellCaptureCommands, false);
        }

        private static IEnumerable<CaptureCommand> GetPrecedingCaptureCommandsInReferenceFlowCells(AssayStep assayStep, BaseCommand expandedCommand, IReadOnlyCollection<BaseCommand> oldReferenceFlowCellCaptureCommands)
        {
            return GetPrecedingCaptureCommands(assayStep, expandedCommand, oldReferenceFlowCellCaptureCommands, true);
        }

        /// <summary>
        /// Walks backwards from the command before the expanded one and stops at the first
        /// non-capture, so only the adjacent run counts. If the expanded command is absent, IndexOf
        /// returns -1 and the result is empty.
        /// </summary>
        private static IEnumerable<CaptureCommand> GetPrecedingCaptureCommands(AssayStep assayStep, BaseCommand expandedCommand, IReadOnlyCollection<BaseCommand> oldReferenceFlowCellCaptureCommands, bool isInRefFlowCells)
        {
            var captureCommands = new List<CaptureCommand>();
            var commands = assayStep.CycleTemplate.CommandList;
            for (var i = commands.IndexOf(expandedCommand) - 1; i >= 0; i--)
            {
                if (!(commands[i] is CaptureCommand captureCommand))
                {
                    break;
                }

                if (isInRefFlowCells ? oldReferenceFlowCellCaptureCommands.Contains(captureCommand) : !oldReferenceFlowCellCaptureCommands.Contains(captureCommand))
                {
                    captureCommands.Add(captureCommand);
                }
            }

            // Reversing restores template order, so Last() in callers is the capture nearest the
            // expanded command.
            captureCommands.Reverse();
            return captureCommands;
        }

        /// <summary>
        /// Picks a position for each capture i. With no reference cells, normal captures take the
        /// first used cell. With consecutive reference cells, normal captures fill the cells after
        /// the last reference cell, capped at the last used cell. Otherwise, with two or more
        /// reference cells, captures cycle through those cells, and normal captures take the cell
        /// one higher. A result of 0 leaves the flow path unchanged.
        /// </summary>
        private static void UpdateFlowPathOfCaptureCommands(IReadOnlyCollection<CaptureCommand> captureCommands, IReadOnlyCollection<int> newUsedFlowCells, IReadOnlyCollection<int> newReferenceFlowCells, bool isInRefFlowCells)
        {
            var newRefFlowCellsAreConsecutive = IsConsecutive(newReferenceFlowCells);
            for (var i = 0; i < captureCommands.Count; i++)
            {
                var flowCellPositionToSet = 0;
                if (newReferenceFlowCells.Count == 0 && !isInRefFlowCells) // normal flow cells
                {
                    flowCellPositionToSet = newUsedFlowCells.First();
                }
                else if (newReferenceFlowCells.Count > 0 && newRefFlowCellsAreConsecutive && !isInRefFlowCells) // normal flow cells
                {
                    // Example: with reference {1} and used {1,2,3,4}, i = 0, 1, 2 give 2, 3, 4,
                    // and any further capture also gets 4.
                    flowCellPositionToSet = Math.Min(newReferenceFlowCells.Last() + i + 1, newUsedFlowCells.Last());
                }
                else if (newReferenceFlowCells.Count > 1) // reference flow cells
                {
                    // Example: with reference {1,3}, normal captures get 2, 4, 2 and reference
                    // captures get 1, 3, 1.
                    flowCellPositionToSet = newReferenceFlowCells.ElementAt(i % newReferenceFlowCells.Count) + (isInRefFlowCells ? 0 : 1);
                }

                if (flowCellPositionToSet > 0)
                {
                    var flowPathValue = new FlowPathValue(flowCellPositionToSet);
                    captureCommands.ElementAt(i).FlowPathValue = flowPathValue;
                }
            }
        }

        /// <summary>
        /// Empty and single-element collections count as consecutive. Only a step of more than one
        /// between neighbours fails, so equal or decreasing neighbours pass.
        /// </summary>
        private static bool IsConsecutive(IReadOnlyCollection<int> newReferenceFlowCells)
        {
            if (newReferenceFlowCells.Count == 1)
            {
                return true;
            }

            for (var i = 1; i < newReferenceFlowCells.Count; i++)
            {
                if (newReferenceFlowCells.ElementAt(i) - newReferenceFlowCells.ElementAt(i - 1) > 1)
                {
                    return false;
                }
            }

            return true;
        }

        private static BaseCommand GetCommand(AssayStep assayStep, Guid commandId)
        {
            // Single throws unless exactly one command has the id.
            return assayStep.CycleTemplate.CommandList.Single(c => c.UniqueId == commandId);
        }
    }
}
