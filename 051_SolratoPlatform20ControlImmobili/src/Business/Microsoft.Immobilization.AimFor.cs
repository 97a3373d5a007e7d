/*
 * Builds the flow-cell and channel choice lists for a ligand aim-for immobilization command and
 * maps the user's selections back onto that command. Flow-cell choices come from the command's
 * flow path, and channel choices come from the assay step's channels that are in use. The
 * selected-choice properties keep no value of their own: the getters look up the command's current
 * value in the lists, and the setters write back into the command. Call RefreshValues again after
 * the flow path or the channel usage changes, because the lists are only rebuilt there.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.Immobilization.ViewModels;

namespace Solrato.Platform20.Control.Immobilization.Business
{
    public class AimForCommandProvider
    {
        private readonly LigandAimForImmobilizationCommand _aimForCommand;
        private readonly AssayStepImmobilization _assayStepImmobilization;

        public AimForCommandProvider(LigandAimForImmobilizationCommand aimForCommand, AssayStepImmobilization assayStepImmobilization)
        {
            _aimForCommand = aimForCommand;
            _assayStepImmobilization = assayStepImmobilization;
            // Building the lists here means the selection getters have a list to search once
            // construction ends; before that they return null through the null-conditional.
            RefreshValues();
        }

        /// <summary>
        /// Both lists are replaced, not merged, so old choice objects are dropped and selections
        /// are found again from the command's current FlowCell and Channel.
        /// </summary>
        public void RefreshValues()
        {
            TargetChannelChoices = CreateTargetChannelChoices();
            TargetFlowCellChoices = CreateTargetFlowCellChoices();
        }

        public IList<TargetFlowCellChoiceViewModel> TargetFlowCellChoices { get; set; }
        public TargetFlowCellChoiceViewModel SelectedTargetFlowCellChoice
        {
            get
            {
                // Returns null when the command's flow cell is not among the choices, for example
                // after the flow path changed and the lists were rebuilt.
                return TargetFlowCellChoices?.FirstOrDefault(x => x.FlowCell == _aimForCommand.FlowCell);
            }
            set
            {
                // A null selection leaves the command's flow cell unchanged, unlike the channel
                // setter, which clears its value.
                if (value == null)
                    return;

                _aimForCommand.FlowCell = value.FlowCell;
            }
        }

        public TargetChannelChoiceViewModel SelectedTargetChannelChoice
        {
            get
            {
                return TargetChannelChoices?.FirstOrDefault(x => x.Channel == _aimForCommand.Channel);
            }
            set
            {
                if (value != null)
                {
                    _aimForCommand.Channel = value.Channel;
                }
                else
                {
                    // Clearing the channel selection stores 0 in the command, and the getter then
                    // finds no choice unless a used channel is numbered 0.
                    _aimForCommand.Channel = 0;
                }
            }
        }

        public IList<TargetChannelChoiceViewModel> TargetChannelChoices { get; set; }

        private IList<TargetFlowCellChoiceViewModel> CreateTargetFlowCellChoices()
        {
            var channelChoices = new List<TargetFlowCellChoiceViewModel>();
            // Choices keep the flow path's FlowCellsInOrder order, with invariant-culture labels.
            foreach (var flowCell in _aimForCommand.FlowPathValue.FlowCellsInOrder)
            {
                channelChoices.Add(new TargetFlowCellChoiceViewModel(flowCell, flowCell.ToString(CultureInfo.InvariantCulture)));
            }

            var firstChannelChoice = channelChoices.FirstOrDefault(fc => fc.FlowCell == _aimForCommand.FlowCell);
            if (firstChannelChoice != null)
            {
                // Writes the command's own flow cell back through the setter, so the command keeps
                // its value and the rebuilt list contains a matching choice.
                SelectedTargetFlowCellChoice = firstChannelChoice;
            }

            return channelChoices;
        }

        private IList<TargetChannelChoiceViewModel> CreateTargetChannelChoices()
        {
            var channelChoices = new List<TargetChannelChoiceViewModel>();
            // Only channels marked as used become choices, labelled with the current culture; a
            // command channel that is not used gives a null selection.
            foreach (var channel in _assayStepImmobilization.ChannelSelections.Where(x => x.IsChannelUsed))
            {
                if (channel.IsChannelUsed)
                {
                    channelChoices.Add(new TargetChannelChoiceViewModel(channel.ChannelNumber, channel.ChannelNumber.ToString(CultureInfo.CurrentCulture)));
                }
            }

            var firstChannelChoice = channelChoices.FirstOrDefault(fc => fc.Channel == _aimForCommand.Channel);
            if (firstChannelChoice != null)
            {
                SelectedTargetChannelChoice = firstChannelChoice;
            }

            return channelChoices;
        }
    }
}
