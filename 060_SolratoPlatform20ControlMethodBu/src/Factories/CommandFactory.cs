using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;

namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    public static class CommandFactory
    {
        /// <summary>
        /// Creates a command of the given type, gives it a default flow path and fills in every
        /// positioning group it needs. existingCommands is read only to pick a capture flow cell
        /// that is not already taken.
        /// </summary>
        public static BaseCommand CreateCommand(IPositioningGroupRetriever positioningGroupRetriever, Method method, CommandType type, string name, int nameIdentifier, AssayStep assayStep,List<BaseCommand> existingCommands)
        {
            // -- Fist we create the new command in function of the type
            BaseCommand command = CreateCommand(type, name, nameIdentifier);

            // -- Then we assign the flowcells in function of the type and in the case of a capture we specify the the flowcell the first flowcell not in the reference
            switch (type)
            {
                case CommandType.Capture:
                    // Capture steps get a single non-reference flow cell instead of all used
                    // cells, so that each capture targets its own cell.
                    command.FlowPathValue = CreateCaptureDefaultFlowPathValue(method.UseFlowCells, method.ReferenceFlowCells,existingCommands);
                    break;
                // The flow path stays as the type constructor left it, so any default it sets is
                // kept.
                case CommandType.Wash: // Wash = washing by special tubes like 3m Nacl or glycin ( not used by user but only by some commands like AI or LT
                    break;
                default:
                    // This also replaces the fixed { 1, 2 } flow path that immobilization inject
                    // types get at creation, because those types fall into this branch.
                    command.FlowPathValue = new FlowPathValue(method.UseFlowCells.ToArray());
                    break;
            }

            // -- Then we assign the predip group and the position groups
            SetCommandPositioningGroups(positioningGroupRetriever, method, assayStep, command);

            return command;
        }

        /// <summary>
        /// Each group is requested from the retriever with a PositionGroupType that matches the
        /// part of the command being filled. Repeated calls for the same command set the groups
        /// again.
        /// </summary>
        public static void SetCommandPositioningGroups(IPositioningGroupRetriever positioningGroupRetriever, Method method, AssayStep assayStep, BaseCommand command)
        {
            DualCommand dualCommand = command as DualCommand;
            if (dualCommand != null)
            {
                // Both children of a dual command get their own general group before the parent
                // gets its group.
                dualCommand.ChildCommands[0].PositioningGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, dualCommand.ChildCommands[0], PositionGroupType.General));
                dualCommand.ChildCommands[1].PositioningGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, dualCommand.ChildCommands[1], PositionGroupType.General));
            }

            // This must run before the poly block below, which copies this value into the first
            // poly child.
            command.PositioningGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.General));

            LigandTestInjectCommand ligandTestCommand = command as LigandTestInjectCommand;
            if (ligandTestCommand != null)
            {
                ligandTestCommand.ChildCommands[0].PositioningGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, ligandTestCommand.ChildCommands[0], PositionGroupType.General));
            }

            AbaCommand abaCommand = command as AbaCommand;
            if (abaCommand != null) // -- Don't forget that the Aba command can also have a predip
            {
                // An Aba command gets a flanking solution group on top of its general group. Its
                // predip is handled further down.
                abaCommand.FlankingSolutionGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.FlankingSolution));
            }

            // -- Poly command have different predip and position for some parts
            PolyCommand polyCommand = command as PolyCommand;
            if (polyCommand != null)
            {
                // The first part is skipped here because it shares the parent's group. Only the
                // later parts use the poly part group type.
                foreach (var child in polyCommand.ChildCommands.Skip(1))
                {
                    child.PositioningGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, child, PositionGroupType.GeneralPolyPart));
                }

                // This line depends on the group already set on the command, so it cannot move
                // above the general assignment.
                polyCommand.ChildCommands[0].PositioningGroup = polyCommand.PositioningGroup; // -- We use the same than the poly command
            }

            InjectAndEluteCommand ie = command as InjectAndEluteCommand;
            // -- Inject and Elute solution are present in dual so we have to set the solutions
            if (ie != null)
            {
                ie.WashSolutionGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.WashSolution));
                ie.ElutionSolutionGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.ElutionSolution));
                ie.DepositionSolutionGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.DepositionSolution));
                ie.ReturnPositionGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.ReturnPosition));
            }

            DualCommand dc = command as DualCommand;

            // -- Inject and elute solution using some predip in the inner commands ( injection commands)
            if (dc != null)
            {
                // The dual's own predip group follows the second child's flag. The first child's
                // flag sets a predip group on that child only.
                if (dc.ChildCommands[1].UsePredipPosition)
                {
                    dc.PredipGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, dc, PositionGroupType.GeneralPredip));
                }

                if (dc.ChildCommands[0].UsePredipPosition)
                {
                    dc.ChildCommands[0].PredipGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, dc.ChildCommands[0], PositionGroupType.GeneralPredip));
                }
            }
            else
            {
                // Aba commands use the flanking solution predip type. The else-if means they never
                // get the general predip group.
                AbaCommand aba = command as AbaCommand; // -- Another special place to put the positioning groups
                if (aba != null)
                {
                    if (aba.UsePredipPosition)
                    {
                        aba.PredipGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, aba, PositionGroupType.FlankingSolutionPredip));
                    }
                }
                else if (command.UsePredipPosition)
                {
                    command.PredipGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.GeneralPredip));
                }
            }

            // -- Also some commands can have an optional mix (special case where we want to inject a buffer and a sample at the same time or before = Bufferise sample)
            if (command.IsMix)
            {
                command.MixSolutionGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.MixSolution));
                command.MixWellGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.MixPosition));

                // The mix solution predip is only considered when IsMix is set. Its flag is
                // ignored for commands without a mix.
                if (command.UsePredipMixSolutionPosition)
                {
                    command.PredipMixSolutionGroup = positioningGroupRetriever.GetPositioningGroup(new PositioningGroupParameters(method, assayStep, command, PositionGroupType.MixSolutionPredip));
                }
            }
        }

        /// <summary>
        /// Picks one non-reference flow cell for a new capture step. It returns null when there are
        /// no reference cells to exclude or no used cells at all.
        /// </summary>
        public static FlowPathValue CreateCaptureDefaultFlowPathValue(List<int> methodUseFlowCells, List<int> methodReferenceFlowCells, List<BaseCommand> existingCommands)
        {
            if (methodReferenceFlowCells == null || methodUseFlowCells.Any() == false)
            {
                return null; // -- In this case we can't calculate a default flow path value
            }

            int? defaultCaptureFlowPath = null;

            // -- First non ref flowcell without capture already existing
            foreach (int flowCell in methodUseFlowCells.Where(x => methodReferenceFlowCells.Contains(x) == false))
            {
                // Only a capture whose flow path is exactly that one cell counts as occupying it.
                // A capture on { 2, 3 } does not block cell 2. With a null existingCommands this
                // test is always false, so the loop finds nothing. Example: used { 1, 2, 3, 4 },
                // reference { 1 }, captures on { 2 } and { 3 } gives 4.
                if (existingCommands != null && existingCommands.Any(x => x.CommandType == CommandType.Capture && x.FlowPathValue != null && x.FlowPathValue.FlowCellsInOrder.ToList().SequenceEqual(new List<int>() { flowCell })) == false)
                {
                    defaultCaptureFlowPath = flowCell;
                    break;
                }
            }

            // -- If we didn't find a free one and there is at least one existing command (so we will have a duplicate), we get the last non ref flow cell used
            if (defaultCaptureFlowPath == null && existingCommands != null)
            {
                // When every non-reference cell already has a capture, the last one is reused. In
                // the example above, adding a capture on { 4 } as well gives 4 again.
                if (existingCommands.Any(x => x.CommandType == CommandType.Capture))
                {
                    defaultCaptureFlowPath = methodUseFlowCells.Where(x => methodReferenceFlowCells.Contains(x) == false).Cast<int?>().LastOrDefault();
                }
            }

            // -- Last resort: use the first non ref flow cell
            if (defaultCaptureFlowPath == null)
            {
                // This branch is reached when existingCommands is null, or when no capture exists
                // yet.
                if (methodUseFlowCells.Any())
                {
                    defaultCaptureFlowPath = methodUseFlowCells.Where(x => methodReferenceFlowCells.Contains(x) == false).Cast<int?>().FirstOrDefault();
                }
            }

            if (defaultCaptureFlowPath != null)
            {
                return new FlowPathValue(new int[]{defaultCaptureFlowPath.Value});
            }

            return null;
        }

        /// <summary>
        /// Builds a bare command for the type, with no flow path or positioning groups set, except
        /// for the immobilization types, which come with their own defaults. Any type not listed
        /// throws ArgumentException.
        /// </summary>
        public static BaseCommand CreateCommand(CommandType type, string name, int nameIdentifier)
        {
            switch (type)
            {
                case CommandType.Capture:
                    return new CaptureCommand(name, nameIdentifier);
                case CommandType.CarryOverControl:
                    return new CarryOverCommand(name, nameIdentifier);
                case CommandType.Enhancement:
                    return new EnhancementCommand(name, nameIdentifier);
                case CommandType.General:
                    return new GeneralCommand(name, nameIdentifier);
                case CommandType.Regeneration:
                    return new RegenerationCommand(name, nameIdentifier);
                case CommandType.Analyte:
                    return new AnalyteCommand(name, nameIdentifier);
                case CommandType.SingleCycleKinetics:
                    return new SingleCycleKineticsCommand(name, nameIdentifier);
                case CommandType.SolventCorrectionClassic:
                    return new SolventCorrectionClassicCommand(name, nameIdentifier);
                case CommandType.Wait:
                    return new WaitCommand(name, nameIdentifier);
                case CommandType.Wash:
                    return new WashCommand(name, nameIdentifier);
                case CommandType.Aba:
                    return new AbaCommand(name, nameIdentifier);
                case CommandType.Dual:
                    return new DualCommand(name, nameIdentifier);
                case CommandType.EjectTray:
                    return new EjectTrayCommand(name, nameIdentifier);
                case CommandType.ImmobilizationLigandTestInjection:
                    // Built from a template holding empty strings, zeros and false flags.
                    return CommandWithTemplateCreator.CreateLigandTestInjectCommand(new LigandTestInjectCommandTemplate(name, 0, "", "", 0, 0, false, false, 0, "", false, false, "", 0, 0, false, ""), nameIdentifier);
                case CommandType.ImmobilizationLigandAimForInject:
                    return CommandWithTemplateCreator.CreateLigandAimForImmobilizationCommand(new LigandAimForCommandTemplate(name, 0, "", "", 0, 0, false, 0, "", false, 0), nameIdentifier);
                case CommandType.Poly:
                    return new PolyCommand(name, nameIdentifier);
                case CommandType.InjectAndElute:
                    return new InjectAndEluteCommand(name, nameIdentifier);
                default:
                    throw new ArgumentException("Unknown command type.");
            }
        }
    }
}
