/*
 * Edits the command list of one immobilization assay step and reports each added or removed
 * command to the parameter model under the step's TransientUniqueId, so the two stay in step.
 * SetActiveStepType swaps the whole step for an alternative of another step type. It reuses a
 * stored alternative or creates one, hands the alternatives list over to it and exchanges it into
 * the method. It then registers the new step with the parameter model, resets its commands and
 * copies channel and ligand data across from the old step.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Immobilization.Properties;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.Immobilization.Models
{
    public sealed class ImmobilizationAssayStepModel : IImmobilizationAssayStepModel
    {
        public ImmobilizationAssayStepModel(IAssayStepFactory model, ImmobilizationMethod method, AssayStepImmobilization assayStep,
            IFullParameterModel parameterModel, ICommandFactory commandFactory)
        {
            this.Model = model ?? throw new ArgumentNullException("model");
            this.Method = method ?? throw new ArgumentNullException("method");
            this.AssayStep = assayStep ?? throw new ArgumentNullException("assayStep");
            this.ParameterModel = parameterModel ?? throw new ArgumentNullException("parameterModel");
            this.CommandFactory = commandFactory ?? throw new ArgumentNullException("commandFactory");
        }

        private ImmobilizationMethod Method { get; }

        private IAssayStepFactory Model { get; }

        /// <summary>
        /// Settable because SetActiveStepType replaces it, and every other member reads the current
        /// value.
        /// </summary>
        private AssayStepImmobilization AssayStep { get; set; }

        private IFullParameterModel ParameterModel { get; }

        private ICommandFactory CommandFactory { get; }

        /// <summary>
        /// Evaluated lazily on each enumeration, so it reflects whichever step is current; Cast
        /// throws if a command in the list is not a BaseImmobilizationCommand.
        /// </summary>
        public System.Collections.Generic.IEnumerable<BaseImmobilizationCommand> CommandsInOrder => this.AssayStep.CycleTemplate.CommandList.Cast<BaseImmobilizationCommand>();

        public Guid AddCommand(CommandType type)
        {
            var command = this.CommandFactory.CreateCommand(new CommandCreationParameters(this.Method, this.AssayStep, type, -1, null));
            // Passing the current Count as the position appends the new command at the end of the
            // cycle template.
            this.AssayStep.AddCommandAtPosition(command, this.AssayStep.CycleTemplate.CommandList.Count, false);
            this.ParameterModel.AddCommand(this.AssayStep.TransientUniqueId, command.UniqueId);
            return command.UniqueId;
        }

        public void RemoveCommand(Guid commandId)
        {
            // First throws if no command has this id.
            var cmd = this.AssayStep.CycleTemplate.CommandList.First(x => x.UniqueId == commandId);
            // Child commands are removed and unregistered before their parent, each under the same
            // step id.
            foreach (var child in cmd.ChildCommands)
            {
                this.AssayStep.RemoveCommand(child, false);
                this.ParameterModel.RemoveCommand(this.AssayStep.TransientUniqueId, child.UniqueId);
            }
            this.AssayStep.RemoveCommand(cmd, false);
            this.ParameterModel.RemoveCommand(this.AssayStep.TransientUniqueId, cmd.UniqueId);
        }

        public Guid CopyCommand(Guid commandId)
        {
            // The copy gets a new NameIdentifier one above the largest in use; for identifiers 1,
            // 2 and 4 it gets 5.
            var nameIdentifier = this.AssayStep.CycleTemplate.CommandList.Max(x => x.NameIdentifier) + 1;
            // FindIndex returns -1 for an unknown id, so the id must be in the list before the
            // indexer runs.
            var position = this.AssayStep.CycleTemplate.CommandList.FindIndex(cmd => cmd.UniqueId == commandId);
            var commandOld = this.AssayStep.CycleTemplate.CommandList[position];
            var commandNew = this.CommandFactory.CopyCommand(commandOld, this.Method, this.AssayStep);
            commandNew.NameIdentifier = nameIdentifier;
            commandNew.Name = commandOld.Name;
            // Inserts the copy just after the original; an original at index 2 puts the copy at
            // index 3.
            this.AssayStep.AddCommandAtPosition(commandNew, position + 1, false);
            this.ParameterModel.AddCommand(this.AssayStep.TransientUniqueId, commandNew.UniqueId);
            return commandNew.UniqueId;
        }

        public void ResetStep()
        {
            foreach (BaseImmobilizationCommand command in this.AssayStep.CycleTemplate.CommandList)
            {
                if (command is LigandAimForImmobilizationCommand aimCommand)
                {
                    // The aim-for command takes the number of the first used channel, or 0 when no
                    // channel is used. It also takes the first flow cell of the step's path, and
                    // First throws if the path has no cells.
                    aimCommand.Channel = this.AssayStep.ChannelSelections.FirstOrDefault(x => x.IsChannelUsed)?.ChannelNumber ?? 0;
                    aimCommand.FlowCell = this.AssayStep.FlowPathValue.FlowCellsInOrder.First();
                }

                // Every command except wash commands gets a new FlowPathValue built from the
                // step's flow cells; wash commands keep their own.
                if (!(command is WashImmobilizationCommand))
                    command.FlowPathValue = new FlowPathValue(this.AssayStep.FlowPathValue.FlowCellsInOrder);
            }
        }

        public void SetActiveStepType(ImmobilizationStepType type)
        {
            // Reuses a stored alternative of the requested type when there is one and creates one
            // only otherwise. A new one is added to the alternatives so it survives the swap.
            var assayStepWithCycle = this.AssayStep.AssayStepImmobilizationAlternatives.FirstOrDefault(x => x.ImmobilizationStepType == type);
            if (assayStepWithCycle == null)
            {
                assayStepWithCycle = this.Model.CreateAssayStepWithCycle(this.AssayStep.Name, this.AssayStep.Name, type);
                if (assayStepWithCycle != null)
                    this.AssayStep.AssayStepImmobilizationAlternatives.Add(assayStepWithCycle);
            }

            // If no alternative could be found or created, the step stays as it is.
            if (assayStepWithCycle == null) return;

            // Unregisters the old step before the swap; the new step is registered under its own
            // TransientUniqueId further down.
            this.ParameterModel.RemoveAssayStep(this.AssayStep.TransientUniqueId);
            // Moves the alternatives to the new step: the target leaves the old list, the rest
            // move over without duplicates, and the old step joins so it can be switched back to.
            // With A holding [B, C] and B chosen, B's list gains C and A.
            this.AssayStep.AssayStepImmobilizationAlternatives.Remove(assayStepWithCycle);
            // ToList takes a snapshot so the loop can remove items from the collection it walks.
            foreach (var alternative in this.AssayStep.AssayStepImmobilizationAlternatives.ToList())
            {
                this.AssayStep.AssayStepImmobilizationAlternatives.Remove(alternative);
                if (!assayStepWithCycle.AssayStepImmobilizationAlternatives.Contains(alternative))
                    assayStepWithCycle.AssayStepImmobilizationAlternatives.Add(alternative);
            }
            assayStepWithCycle.AssayStepImmobilizationAlternatives.Add(this.AssayStep);
            assayStepWithCycle.FlowPathValue = new FlowPathValue(this.AssayStep.FlowPathValue.FlowCellsInOrder);
            this.Method.AssaySteps.ExchangeStep(this.AssayStep, assayStepWithCycle);
            // The old step is kept because the copy at the end needs it after AssayStep points to
            // the new one.
            var assayStepOld = this.AssayStep;
            this.AssayStep = assayStepWithCycle;
            this.ParameterModel.AddAssayStep(assayStepWithCycle.TransientUniqueId);
            // Must run after AssayStep is reassigned, since ResetStep works on the current step.
            this.ResetStep();
            this.CopyChannelAndLigandSolutionBetweenSteps(assayStepOld, this.AssayStep);
        }

        /// <summary>
        /// The target comes first and the source second, the reverse of the usual order.
        /// </summary>
        private static void CopyMwAndFlowPathBetweenCommands(BaseCommand to, BaseCommand from)
        {
            to.IsMolecularWeightVariable = from.IsMolecularWeightVariable;
            to.FlowPathValue = from.FlowPathValue;
        }

        private void CopyChannelAndLigandSolutionBetweenSteps(AssayStepImmobilization current,
            AssayStepImmobilization incomming)
        {
            // GetLigandCommand throws if a step has neither a ligand test injection nor an aim-for
            // injection command.
            CopyMwAndFlowPathBetweenCommands(GetLigandCommand(incomming), GetLigandCommand(current));
            var ligandTestCommand = incomming.CycleTemplate.CommandList.OfType<LigandTestInjectCommand>().FirstOrDefault();

            if (ligandTestCommand != null) CopyMwAndFlowPathBetweenCommands(ligandTestCommand, GetLigandCommand(current));

            // For each channel of the old step, the matching channel of the new step (by number)
            // takes over the used flags. SetIsChannelUsed is then called with the method's running
            // buffer.
            foreach (var channel in current.ChannelSelections)
            {
                var channelNew = incomming.ChannelSelections.FirstOrDefault(x => x.ChannelNumber == channel.ChannelNumber);
                if (channelNew != null)
                {
                    channelNew.IsChannelUsed = channel.IsChannelUsed;
                    channelNew.IsChannelUsedChanged = channel.IsChannelUsedChanged;
                }

                incomming.SetIsChannelUsed(channel.ChannelNumber, channel.IsChannelUsed, this.Method.RunningBuffer);
                // First throws if the old step has no ligand cycle data for this channel.
                var ligandCommand = GetCommandChannelCycleDataByCommandType(current, channel.ChannelNumber,
                    GetLigandCommandType(current.ImmobilizationStepType)).First();
                foreach (var cmd in GetCommandChannelCycleDataByCommandType(incomming, channel.ChannelNumber,
                             GetLigandCommandType(incomming.ImmobilizationStepType)))
                {
                    // Entries are null where the new step's injection row has no channel with this
                    // number.
                    if (cmd == null) continue;
                    cmd.MolecularWeight = ligandCommand.MolecularWeight;
                    cmd.SolutionName = ligandCommand.SolutionName;
                }
            }
        }

        private static CommandType[] GetLigandCommandType(ImmobilizationStepType type)
        {
            // The Default step type uses the ligand test injection; every other type uses the
            // aim-for injection or Analyte commands.
            if (type != ImmobilizationStepType.Default) return new[] { CommandType.ImmobilizationLigandAimForInject, CommandType.Analyte };

            return new[] { CommandType.ImmobilizationLigandTestInjection };
        }

        private static BaseCommand GetLigandCommand(AssayStepImmobilization assayStep)
        {
            return assayStep.CycleTemplate.CommandList.First(x =>
                x.CommandType == CommandType.ImmobilizationLigandTestInjection || x.CommandType == CommandType.ImmobilizationLigandAimForInject);
        }

        private static System.Collections.Generic.IEnumerable<CommandChannelCycleData> GetCommandChannelCycleDataByCommandType(AssayStepImmobilization assayStep,
            int channelNumber, CommandType[] commandTypeImmobilization)
        {
            // Reads only the first cycle instance. From each matching command it takes the first
            // injection row and that row's entry for the channel, or null when there is none.
            return
                assayStep.CycleRunCollection.CycleInstanceList.First()
                    .CycleDataRow.TotalCommandCycleDataList()
                    .Where(x => commandTypeImmobilization.Any(t => LigandCommand.Is(x.Command, t)))
                    .Select(x => x.GetFirstRowOfType(PositionRowType.Injection))
                    .Select(x => x.Channels.FirstOrDefault(c => c.ChannelNumber == channelNumber)).Cast<CommandChannelCycleData>();
        }
    }
}
