/*
 * Fills an epitope-binning assay step with cycles that inject every pairing of one antibody set
 * with another across the active flow channels, then reworks the method's positioning groups to
 * match. TryGenerate picks which set is held per row, and PlaceRows lays out whole cycles of
 * secondaries for each row antibody before handling the remainder, either padded with running
 * buffer or packed several row antibodies to a cycle. UpdatePositionsGroups runs after the cycles
 * exist: it makes matching commands across assay steps share group objects, reorders the groups in
 * the positioning settings, and marks the row-antibody command's groups TopLeft and the others
 * TopRight. Group objects are shared by reference, so changing a group on one command changes it
 * for every command it was copied to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.EpitopeBinning
{
    /// <summary>
    /// Holds no state: all work goes through the Method, AssayStep and EpitopeAssay passed in.
    /// </summary>
    public class CaptureAssayCycleGenerator : IEpitopeBinningAssayCycleGenerator
    {
        /// <summary>
        /// Returns false, changing nothing, when either command id is missing; otherwise it adds
        /// cycles, reworks groups and returns true.
        /// </summary>
        public bool TryGenerate(Method method, AssayStep assayStep, IAssayStepModel model, IEnumerable<string> immobilizedLigands, EpitopeBinningParameters parameters)
        {
            if (parameters.PrimaryCommandId == null || parameters.SecondaryCommandId == null)
            {
                return false;
            }
            var epitopeAssay = new EpitopeAssay(method, assayStep, model);
            var primaryCount = parameters.PrimaryAntibodies.Count;
            var primaryCommandId = parameters.PrimaryCommandId.Value;
            var secondaryCount = parameters.SecondaryAntibodies.Count;
            var secondaryCommandId = parameters.SecondaryCommandId.Value;
            Guid leftPlate;
            // && binds tighter than ||, so the primary set becomes the row set under Optimize when
            // BinningHelpers judges it better for full rows, or always under VaryPrimaryByCycle;
            // every other case swaps the two roles.
            if (parameters.CycleGenerationType == CycleGenerationType.Optimize && BinningHelpers.PrimaryIsMoreSuitableForFullRow(primaryCount, secondaryCount) || parameters.CycleGenerationType == CycleGenerationType.VaryPrimaryByCycle)
            {
                PlaceRows(epitopeAssay, parameters.PrimaryAntibodies, primaryCommandId, parameters.SecondaryAntibodies, secondaryCommandId, parameters.CycleGenerationType);
                // leftPlate records the command that injects the row set, which
                // SetPositioningDirection later marks TopLeft.
                leftPlate = primaryCommandId;
            }
            else
            {
                PlaceRows(epitopeAssay, parameters.SecondaryAntibodies, secondaryCommandId, parameters.PrimaryAntibodies, primaryCommandId, parameters.CycleGenerationType);
                leftPlate = secondaryCommandId;
            }

            // Runs only after all cycles are placed, since it reworks groups on the step's cycle
            // template commands.
            UpdatePositionsGroups(method, assayStep, leftPlate);

            return true;
        }

        /// <summary>
        /// Order matters: grouping may replace shared groups with new ones, so sorting and
        /// direction setting come after it to act on the final group objects.
        /// </summary>
        public static void UpdatePositionsGroups(Method method, AssayStep assayStep, Guid leftPlateCommandId)
        {
            foreach (var group in method.PositioningSettings.Groups)
            {
                // Groups without PoolingEnabled keep their current PoolingAllowed value.
                if (group.PoolingEnabled)
                {
                    group.PoolingAllowed = true;
                }
            }

            GroupPositionsGroups(method, assayStep);
            SortPositioningGroups(method, assayStep);
            SetPositioningDirection(assayStep, leftPlateCommandId);
        }

        /// <summary>
        /// Only top-level template commands are visited here; analyte and dual commands are matched
        /// by their rank among commands of their type, every other command by type alone.
        /// </summary>
        private static void GroupPositionsGroups(Method method, AssayStep assayStep)
        {
            foreach (var basecommand in assayStep.CycleTemplate.CommandList)
            {
                if (basecommand is AnalyteCommand analyteCommand)
                {
                    GroupCommandWithSameIndexAndTypeTogether(method, assayStep, analyteCommand);
                    continue;
                }

                if (basecommand is DualCommand dualCommand)
                {
                    GroupCommandWithSameIndexAndTypeTogether(method, assayStep, dualCommand);
                    continue;
                }

                GroupCommandWithSameTypeTogether(method, assayStep, basecommand);
            }
        }

        /// <summary>
        /// Walks child commands too, so children with their own groups also get a direction.
        /// MixWellGroup is not touched. A group object shared by the left-plate command and another
        /// command keeps whichever direction was written to it last in the walk.
        /// </summary>
        private static void SetPositioningDirection(AssayStep assayStep, Guid leftPlateCommandId)
        {
            var allCommands = assayStep.CycleTemplate.FetchCommandsAndChildCommands();
            foreach (var command in allCommands)
            {
                if (command.UniqueId == leftPlateCommandId)
                {
                    if (command.PositioningGroup != null)
                    {
                        command.PositioningGroup.PositioningDirection = PositioningDirection.TopLeft;
                    }

                    if (command.MixSolutionGroup != null)
                    {
                        command.MixSolutionGroup.PositioningDirection = PositioningDirection.TopLeft;
                    }

                    if (command.PredipMixSolutionGroup != null)
                    {
                        command.PredipMixSolutionGroup.PositioningDirection = PositioningDirection.TopLeft;
                    }

                    if (command.PredipGroup != null)
                    {
                        command.PredipGroup.PositioningDirection = PositioningDirection.TopLeft;
                    }

                    continue;
                }

                if (command.PositioningGroup != null)
                {
                    command.PositioningGroup.PositioningDirection = PositioningDirection.TopRight;
                }

                if (command.MixSolutionGroup != null)
                {
                    command.MixSolutionGroup.PositioningDirection = PositioningDirection.TopRight;
                }

                if (command.PredipMixSolutionGroup != null)
                {
                    command.PredipMixSolutionGroup.PositioningDirection = PositioningDirection.TopRight;
                }

                if (command.PredipGroup != null)
                {
                    command.PredipGroup.PositioningDirection = PositioningDirection.TopRight;
                }
            }
        }

        private static void SortPositioningGroups(Method method, AssayStep assayStep)
        {
            // We group the part of cycle command on the end of the list and the cycle commands in first of the main list, that is why we reverse the list. 
            List<BaseCommand> commandList = new List<BaseCommand>();

            // Children go in before their parent: P1 with children a and b, then P2, gives [a, b,
            // P1, P2], reversed to [P2, P1, b, a], so a's groups are handled last.
            foreach (var command in assayStep.CycleTemplate.CommandList)
            {
                commandList.AddRange(command.ChildCommands);
                commandList.Add(command);
            }

            commandList.Reverse();
            // Within one command the groups are handled MixWell, Predip, PredipMix, MixSolution,
            // Positioning, so with each moved to the front in turn the Positioning group ends up
            // ahead of that command's other groups and the first command's children lead the whole
            // list. A group shared by several commands ends where its last move put it.
            foreach (var command in commandList)
            {
                if (command.MixWellGroup != null)
                {
                    method.PositioningSettings.MoveGroupFirst(command.MixWellGroup);
                }

                if (command.PredipGroup != null)
                {
                    method.PositioningSettings.MoveGroupFirst(command.PredipGroup);
                }

                if (command.PredipMixSolutionGroup != null)
                {
                    method.PositioningSettings.MoveGroupFirst(command.PredipMixSolutionGroup);
                }

                if (command.MixSolutionGroup != null)
                {
                    method.PositioningSettings.MoveGroupFirst(command.MixSolutionGroup);
                }

                if (command.PositioningGroup != null)
                {
                    method.PositioningSettings.MoveGroupFirst(command.PositioningGroup);
                }
            }
        }

        /// <summary>
        /// The replacement takes the old group's pooling permission, direction and type under a
        /// fixed name; the old group is not removed here and stays with the commands still using
        /// it.
        /// </summary>
        private static PositioningGroup CreateNewGroup(PositioningSettings positioningSettings, PositioningGroup positioningGroup)
        {
            return positioningSettings.CreateGroup("CreatedFromEpitopeBinning", positioningGroup.PoolingAllowed, positioningGroup.PositioningDirection, positioningGroup.GroupType);
        }
        /// <summary>
        /// commandList holds top-level commands of every assay step, children excluded. The
        /// PositioningGroup is detached only if another command shares it; then this command's four
        /// groups go to every other command of the same type, including ones in this step, so with
        /// two commands of one type in a step the later one processed leaves both sharing its
        /// group.
        /// </summary>
        private static void GroupCommandWithSameTypeTogether(Method method, AssayStep assayStep, BaseCommand command)
        {
            var commandList = method.AssaySteps.SelectMany(x => x.CycleTemplate.CommandList).ToList();
            if (commandList.Where(x => x.UniqueId != command.UniqueId).Any(x => x.PositioningGroup == command.PositioningGroup))
            {
                command.PositioningGroup = CreateNewGroup(method.PositioningSettings, command.PositioningGroup);
            }

            var otherCommands = commandList.Where(x => x.CommandType == command.CommandType && x.UniqueId != command.UniqueId);
            foreach (var otherCommand in otherCommands)
            {
                CopyPositioningGroups(command, otherCommand);
            }
        }

        /// <summary>
        /// Detaches each of the four groups that another top-level command shares, then finds this
        /// command's rank among same-typed commands in its own template and copies its groups to
        /// the command of that rank in every other assay step. Example: step A holds analytes X, Y
        /// and step B holds P, Q, R; Y has rank 1, so Q takes Y's groups and R is left alone. Steps
        /// with too few commands of the type are skipped.
        /// </summary>
        private static void GroupCommandWithSameIndexAndTypeTogether(Method method, AssayStep assayStep, BaseCommand command)
        {
            var commandList = method.AssaySteps.SelectMany(x => x.CycleTemplate.CommandList).ToList();

            if (commandList.Where(x => x.UniqueId != command.UniqueId).Any(x => x.PositioningGroup == command.PositioningGroup))
            {
                command.PositioningGroup = CreateNewGroup(method.PositioningSettings, command.PositioningGroup);
            }

            // The other three groups are checked for null first, so a command without one keeps
            // none instead of being matched with other commands that also lack it.
            if (command.MixSolutionGroup != null && commandList.Where(x => x.UniqueId != command.UniqueId).Any(x => x.MixSolutionGroup == command.MixSolutionGroup))
            {
                command.MixSolutionGroup = CreateNewGroup(method.PositioningSettings, command.MixSolutionGroup);
            }

            if (command.PredipGroup != null && commandList.Where(x => x.UniqueId != command.UniqueId).Any(x => x.PredipGroup == command.PredipGroup))
            {
                command.PredipGroup = CreateNewGroup(method.PositioningSettings, command.PredipGroup);
            }

            if (command.PredipMixSolutionGroup != null && commandList.Where(x => x.UniqueId != command.UniqueId).Any(x => x.PredipMixSolutionGroup == command.PredipMixSolutionGroup))
            {
                command.PredipMixSolutionGroup = CreateNewGroup(method.PositioningSettings, command.PredipMixSolutionGroup);
            }

            // Find index of the command in each AssayStep's CycleTemplate.CommandList
            var index = assayStep.CycleTemplate.CommandList.Where(x => x.CommandType == command.CommandType).Select((item, i) => new { Item = item, Position = i }).First(y => y.Item == command).Position;

            // Find other commands with same index
            foreach (var assay in method.AssaySteps)
            {
                if (assayStep != assay)
                {
                    var otherCommandsList = assay.CycleTemplate.CommandList.Where(x => x.CommandType == command.CommandType).ToList();
                    if (otherCommandsList.Count < index + 1)
                    {
                        continue;
                    }

                    var otherCommand = otherCommandsList[index];
                    CopyPositioningGroups(command, otherCommand);

                    // Children are paired by list index, so the other command needs at least as
                    // many children as this one or the indexing throws.
                    for (int i = 0; i < command.ChildCommands.Count; i++)
                    {
                        CopyPositioningGroups(command.ChildCommands[i], otherCommand.ChildCommands[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Copies references, not contents: afterwards both commands share the same four group
        /// objects. MixWellGroup is not copied.
        /// </summary>
        private static void CopyPositioningGroups(BaseCommand commandCopyFrom, BaseCommand commandCopyTo)
        {
            commandCopyTo.PositioningGroup = commandCopyFrom.PositioningGroup;
            commandCopyTo.MixSolutionGroup = commandCopyFrom.MixSolutionGroup;
            commandCopyTo.PredipGroup = commandCopyFrom.PredipGroup;
            commandCopyTo.PredipMixSolutionGroup = commandCopyFrom.PredipMixSolutionGroup;
        }

        /// <summary>
        /// Needs at least one active channel, since the counts below divide by the channel count.
        /// </summary>
        private static void PlaceRows(EpitopeAssay epitopeAssay,
            List<AntibodyDescriptor> primaryAntibodies, Guid primaryCommandId,
            List<AntibodyDescriptor> secondaryAntibodies, Guid secondaryCommandId,
            CycleGenerationType generationType)
        {
            var channels = epitopeAssay.ActiveChannels.ToList();
            var activeChannelCount = channels.Count;

            // Worked example with 10 secondaries on 4 channels: 3 cycles per row in total, 2 of
            // them full, and 2 secondaries left over for the partial cycle.
            var secondaryCyclesPerPrimaryRow = (secondaryAntibodies.Count + activeChannelCount - 1) / activeChannelCount;

            var secondaryCyclesPerFullPrimaryRow = secondaryAntibodies.Count / activeChannelCount;
            var secondaryCyclesPerPartialPrimaryRow = secondaryAntibodies.Count % activeChannelCount;

            // The first pass covers only the full cycles 0 up to the full count for each row
            // antibody, so every channel carries a real pair.
            PlaceRows(epitopeAssay, primaryAntibodies, primaryCommandId, secondaryAntibodies, secondaryCommandId, channels, secondaryCyclesPerFullPrimaryRow, 0);

            if (generationType == CycleGenerationType.Optimize)
            {
                // Group as many partial rows together as possible
                // To do so will require a secondary pass with a different antibody on some of the channels
                PlaceLastRowsOptimized(epitopeAssay, primaryAntibodies, primaryCommandId, secondaryAntibodies, secondaryCommandId, channels, secondaryCyclesPerPartialPrimaryRow, secondaryCyclesPerPrimaryRow, secondaryCyclesPerFullPrimaryRow);
            }
            else
            {
                // Without optimization each row antibody gets its own final cycle; in the example
                // it carries secondaries 8 and 9 on the first two channels and buffer on the other
                // two. When the division is exact the range is empty and nothing is added.
                PlaceRows(epitopeAssay, primaryAntibodies, primaryCommandId, secondaryAntibodies, secondaryCommandId, channels, secondaryCyclesPerPrimaryRow, secondaryCyclesPerFullPrimaryRow);
            }
        }

        /// <summary>
        /// Adds cycles row by row: every cycle for one row antibody, then the next. Channel k of
        /// cycle c takes secondary c times the channel count plus k; past the last secondary both
        /// commands get running buffer so the channel still has an injection.
        /// </summary>
        private static void PlaceRows(EpitopeAssay epitopeAssay,
            List<AntibodyDescriptor> primaryAntibodies, Guid primaryCommandId,
            List<AntibodyDescriptor> secondaryAntibodies, Guid secondaryCommandId,
            List<int> channels, int secondaryCyclesPerPrimaryRow, int initialSecondaryCycle)
        {
            var primaryCount = primaryAntibodies.Count;
            var activeChannelCount = channels.Count;
            var bufferAntibodyDescriptor = new AntibodyDescriptor(epitopeAssay.RunningBuffer);

            for (var primaryIdx = 0; primaryIdx < primaryCount; primaryIdx++)
            {
                for (var secondaryCycleIdx = initialSecondaryCycle; secondaryCycleIdx < secondaryCyclesPerPrimaryRow; ++secondaryCycleIdx)
                {
                    var cycle = epitopeAssay.AddCycle();

                    for (var channelListIdx = 0; channelListIdx < activeChannelCount; channelListIdx++) // Per Channel
                    {
                        var channel = channels[channelListIdx];

                        var secondaryIdx = secondaryCycleIdx * activeChannelCount + channelListIdx;
                        var hasAntibodies = secondaryIdx < secondaryAntibodies.Count;

                        var primaryDescriptor = hasAntibodies ? primaryAntibodies[primaryIdx] : bufferAntibodyDescriptor;
                        var secondaryDescriptor = hasAntibodies ? secondaryAntibodies[secondaryIdx] : bufferAntibodyDescriptor;

                        var primaryData = cycle.GetChannelData(primaryCommandId, PositionRowType.Injection, channel);
                        var secondaryData = cycle.GetChannelData(secondaryCommandId, PositionRowType.Injection, channel);

                        BinningHelpers.SetChannelData(primaryData, primaryDescriptor);
                        BinningHelpers.SetChannelData(secondaryData, secondaryDescriptor);
                    }
                }
            }
        }

        /// <summary>
        /// Packs the leftover secondaries of several row antibodies into one cycle, giving each a
        /// block of stride consecutive channels.
        /// </summary>
        private static void PlaceLastRowsOptimized(
            EpitopeAssay epitopeAssay,
            List<AntibodyDescriptor> primaryAntibodies, Guid primaryCommandId,
            List<AntibodyDescriptor> secondaryAntibodies, Guid secondaryCommandId,
            List<int> channels, int stride, int secondaryCyclesPerPrimaryRow, int initialSecondaryCycle)
        {
            // With no remainder the total equals the full count, so this returns before stride,
            // then 0, is used as a divisor.
            if (initialSecondaryCycle >= secondaryCyclesPerPrimaryRow)
            {
                return;
            }
            var primaryCount = primaryAntibodies.Count;
            var activeChannelCount = channels.Count;
            var bufferAntibodyDescriptor = new AntibodyDescriptor(epitopeAssay.RunningBuffer);

            // Example with 4 channels, stride 2 and 5 row antibodies: 2 fit per cycle, giving 3
            // cycles instead of 5; with stride 3 only one fits and the fourth channel stays
            // buffer.
            var primaryPerCycle = channels.Count / stride;
            var cycles = (primaryCount + primaryPerCycle - 1) / primaryPerCycle;

            for (var cycleIdx = 0; cycleIdx < cycles; ++cycleIdx)
            {
                // Every channel is set to buffer first, so channels outside any block and unused
                // blocks in the last cycle still carry an injection.
                var cycle = epitopeAssay.AddCycle();
                foreach (var channel in channels)
                {
                    BinningHelpers.SetChannelData(cycle.GetChannelData(primaryCommandId, PositionRowType.Injection, channel), bufferAntibodyDescriptor);
                    BinningHelpers.SetChannelData(cycle.GetChannelData(secondaryCommandId, PositionRowType.Injection, channel), bufferAntibodyDescriptor);
                }

                for (var rowCycleIdx = 0; rowCycleIdx < primaryPerCycle; ++rowCycleIdx)
                {
                    var primaryIdx = cycleIdx * primaryPerCycle + rowCycleIdx;
                    var channelOffset = rowCycleIdx * stride;
                    var channelOffsetEnd = channelOffset + stride;
                    // The caller passes a total exactly one above the full count here, so this
                    // loop runs once.
                    for (var secondaryCycleIdx = initialSecondaryCycle; secondaryCycleIdx < secondaryCyclesPerPrimaryRow; ++secondaryCycleIdx)
                    {
                        for (var channelListIdx = channelOffset; channelListIdx < channelOffsetEnd; channelListIdx++) // Per Channel
                        {
                            var channel = channels[channelListIdx];
                            // channelListIdx % stride is the position inside the block, so every
                            // block gets the same leftover secondaries, 8 and 9 in the example.
                            var secondaryIdx = secondaryCycleIdx * activeChannelCount + (channelListIdx % stride);
                            // The primary check covers the last cycle, whose later blocks can
                            // point past the row antibodies (index 5 of 5 in the example) and then
                            // keep the buffer.
                            var hasAntibodies = secondaryIdx < secondaryAntibodies.Count && primaryIdx < primaryAntibodies.Count;

                            var primaryDescriptor = hasAntibodies ? primaryAntibodies[primaryIdx] : bufferAntibodyDescriptor;
                            var secondaryDescriptor = hasAntibodies ? secondaryAntibodies[secondaryIdx] : bufferAntibodyDescriptor;

                            var primaryData = cycle.GetChannelData(primaryCommandId, PositionRowType.Injection, channel);
                            var secondaryData = cycle.GetChannelData(secondaryCommandId, PositionRowType.Injection, channel);

                            BinningHelpers.SetChannelData(primaryData, primaryDescriptor);
                            BinningHelpers.SetChannelData(secondaryData, secondaryDescriptor);
                        }
                    }
                }
            }
        }
    }
}
