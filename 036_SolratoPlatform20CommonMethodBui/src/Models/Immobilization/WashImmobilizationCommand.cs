/*
 * Defines a wash command for immobilization. Its solution defaults to Ethanolamine when built from
 * parameters, or is taken from the solution element when built from XML. Its position list is a
 * single injection row that holds every supplied channel in channel-number order. Limits and
 * volumes use the same immobilization configuration ranges and calculator calls as the inject
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    [DataContract(Name = "WashImmobilizationCommand")]
	public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
	{
		public override string SolutionName { get; set; }

		public WashImmobilizationCommand(string name, int nameIdentifier, CommandTypeImmobilization commandImmobilizationType, FlowPathSelection flowCellInUse)
			: base(CommandType.Wash, name, nameIdentifier)
		{
			CommandImmobilizationType = commandImmobilizationType;
			SolutionName = "Ethanolamine";

			// Uses the same four-entry map as the inject command; the FlowCellSelection lookup
			// below throws if flowCellInUse is not one of its keys.
			FlowPathCommandPathMap = new System.Collections.Generic.Dictionary<FlowPathSelection, FlowCellSelectionType>()
			{
				{ FlowPathSelection.FlowCell1, FlowCellSelectionType.First },
				{ FlowPathSelection.FlowCell2, FlowCellSelectionType.Second },
                { FlowPathSelection.FlowCell2ActivateDeactivateInFlowCell1, FlowCellSelectionType.Both },
				{ FlowPathSelection.BothInSeries, FlowCellSelectionType.Both }
			};

			FlowCellSelection = FlowPathSelectionToCommandFlowPath(flowCellInUse);
		}

        public WashImmobilizationCommand()
        {
        }
        
        public WashImmobilizationCommand(XElement injectCommand, int nameIdentifier, CommandTypeImmobilization commandImmobilizationType) :
			base(CommandType.Wash, ValueAsString(ValidateInjectCommand(injectCommand).Element(KeySolution)), nameIdentifier)
		{
			SolutionName = ValueAsString(injectCommand.Element(KeySolution));
			FlowCellSelection = FlowCellSelectionType.First;                  // Should always be a single flowcell opener
			// Throws ArgumentNullException when the element has no flowPathSelections child.
			FlowPathCommandPathMap = ParseFlowPathSelections(injectCommand.Element(KeyFlowPathSelections));
			CommandImmobilizationType = commandImmobilizationType;
			Name = "Wash";
		}

        private static XElement ValidateInjectCommand(XElement injectCommand)
        {
            if (injectCommand == null)
                throw new ArgumentNullException("injectCommand");

            return injectCommand;
        }
        
        public override List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
		{
			var rows = new List<ICommandPositionRow>();

			// Wash always uses just 1 position row and includes all channels
			rows.Add(new CommandPositionRow { InjectNumber = 1, PositionRowType = PositionRowType.Injection });
			// Sorting by ChannelNumber keeps the row's channel list in channel order, e.g.
			// selections 3, 1, 2 give channels 1, 2, 3. Unused channels are still added, with
			// IsChannelUsed copied as false. An empty selection list still yields the single row,
			// with no channels.
			foreach (var x in channelSelections.OrderBy(x => x.ChannelNumber))
			{
				rows[0].Channels.Add(new CommandChannelCycleData(this, x.ChannelNumber, SolutionName) { IsChannelUsed = x.IsChannelUsed });
			}

			return rows;
		}

        public override double FetchAllowedMinInjectionVolume()
		{
			// Needs the instrument configuration to be loaded, and uses the ligand volume range.
			return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.ImmobilizationCommandConfiguration.VolumeRangeLigand.CurrentMinConfigurationValue;
		}

		public override double FetchAllowedMaxInjectionVolume()
		{
			return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.ImmobilizationCommandConfiguration.VolumeRangeLigand.CurrentMaxConfigurationValue;
		}
		
		public override ValidationDouble FractionValidationLimits()
		{
			// Without configuration the pair is (0, 100). Otherwise each bound is 100 minus a mix
			// ratio bound, e.g. a ratio of 20 to 80 gives ValidationDouble(20, 80).
			double maxValue = 0.0;
			double minValue = 100.0;
			if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
			{
				maxValue = 100 - InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.ImmobilizationCommandConfiguration.Mix.MixRatioRange.MaxAsInt;
				minValue = 100 - InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.ImmobilizationCommandConfiguration.Mix.MixRatioRange.MinAsInt;
			}
			return new ValidationDouble(maxValue, minValue);
		}

		public override ValidationDouble FlowRateValidationLimits()
		{
			// Uses the ligand flow-rate range and needs the configuration to be loaded.
			var flowRate = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.ImmobilizationCommandConfiguration.FlowRateRangeLigand;
			return new ValidationDouble(flowRate.CurrentMinConfigurationValue, flowRate.CurrentMaxConfigurationValue);
		}

		protected override double GetRowVolume(IInjectVolumeCalculator volumeCalculator, CommandVolumeCalculationParameters parameters)
		{
			return volumeCalculator.GetVolume(this, parameters);
		}

		public override double S1Volume(CommandVolumeCalculationParameters parameters, IInjectVolumeCalculator volumeCalculator)
		{
			return volumeCalculator.GetS1Volume(this, parameters);
            }
    }
}
