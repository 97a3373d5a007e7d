/*
 * Defines an injection command for immobilization, built either from UI parameters or from an XML
 * inject element. Volume, flow-rate and mix-fraction limits come from the immobilization section
 * of the instrument configuration. Volume calculations are handed to the supplied calculator along
 * with this command. The parameter constructor fills a fixed flow-path map and picks the flow cell
 * from it. The XML constructor reads the map from the element and fixes the flow cell to the
 * first.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
	[DataContract(Name = "InjectImmobilizationCommand")]
	public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
	{
		public bool BaselineReportPoint { get; set; } 

		public override int FlowRate { get; set; }

		public override int ContactTime { get; set; }

		public override double FetchAllowedMinInjectionVolume()
		{
			// Needs InstrumentCommandConfiguration to be set; only FractionValidationLimits has a
			// fallback for when it is null.
			return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.ImmobilizationCommandConfiguration.VolumeRangeLigand.CurrentMinConfigurationValue;
		}

		public override double FetchAllowedMaxInjectionVolume()
		{
			return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.ImmobilizationCommandConfiguration.VolumeRangeLigand.CurrentMaxConfigurationValue;
		}

		public override string SolutionName { get; set; } 

		public override bool IsMix { get; set; }

		public override ValidationDouble FractionValidationLimits()
		{
			// The fraction is the complement of the mix ratio: a ratio range of 10 to 90 gives
			// 100-90=10 and 100-10=90, so the result is ValidationDouble(10, 90). With no
			// configuration loaded, the pair stays (0, 100).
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
			var flowRate = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.ImmobilizationCommandConfiguration.FlowRateRangeLigand;
			return new ValidationDouble(flowRate.CurrentMinConfigurationValue, flowRate.CurrentMaxConfigurationValue);
		}

		public override bool IsSolutionVariable { get; set; }
		public override bool IsMolecularWeightVariable { get; set; }

		protected override double GetRowVolume(IInjectVolumeCalculator volumeCalculator, CommandVolumeCalculationParameters parameters)
		{
			return volumeCalculator.GetVolume(this, parameters);
		}

		public override double S1Volume(CommandVolumeCalculationParameters parameters, IInjectVolumeCalculator volumeCalculator)
		{
			return volumeCalculator.GetS1Volume(this, parameters);
		}

		public InjectImmobilizationCommand() 
        {
        }

        public InjectImmobilizationCommand(string name, int nameIdentifier, CommandTypeImmobilization commandImmobilizationType, FlowPathSelection flowCellInUse)
			: base(CommandType.Analyte, name, nameIdentifier)
		{
			// Starting values for a new command: flow rate 30, contact time 60, empty solution and
			// mix solution, and no dissociation time.
			FlowRate = 30;
			ContactTime = 60;
			SolutionName = "";

			MixSolution = "";
			DissociationTime = 0;

			CommandImmobilizationType = commandImmobilizationType;

			// FlowCell2ActivateDeactivateInFlowCell1 and BothInSeries both map to Both; a
			// flowCellInUse outside these four keys makes the lookup below throw.
			FlowPathCommandPathMap = new System.Collections.Generic.Dictionary<FlowPathSelection, FlowCellSelectionType>()
			{
				{ FlowPathSelection.FlowCell1, FlowCellSelectionType.First },
				{ FlowPathSelection.FlowCell2, FlowCellSelectionType.Second },
                { FlowPathSelection.FlowCell2ActivateDeactivateInFlowCell1, FlowCellSelectionType.Both },
				{ FlowPathSelection.BothInSeries, FlowCellSelectionType.Both }
			};

			FlowCellSelection = FlowPathSelectionToCommandFlowPath(flowCellInUse);
		}

		public InjectImmobilizationCommand(XElement injectCommand, int nameIdentifier, CommandTypeImmobilization commandImmobilizationType) :
			 base (CommandType.Analyte, ValueAsString(ValidateInjectCommand(injectCommand).Element(KeyName)), nameIdentifier)
		{
			if (injectCommand == null)
				throw new ArgumentNullException("injectCommand");

			SolutionName = ValueAsString(injectCommand.Element(KeySolution));
			ContactTime = ValueAsInteger(injectCommand.Element(KeyContactTime));
			FlowRate = ValueAsInteger(injectCommand.Element(KeyFlowRate));
			BaselineReportPoint = ValueAsBool(injectCommand.Element(KeyBaselineReportPoint));
			FlowCellSelection = FlowCellSelectionType.First;                  // Should always be a single flowcell opener
			IsMix = ValueAsBool(injectCommand.Element(KeyDilute));

            // The mix percent and mix solution are read only when dilute is true; otherwise this
            // constructor leaves them unassigned.
            if (IsMix)
            {
                MixFraction = ValueAsInteger(injectCommand.Element(KeyMixPercent));
                MixSolution = ValueAsString(injectCommand.Element(KeyMixWithSolution));
            }

			// Throws ArgumentNullException when the element has no flowPathSelections child.
			FlowPathCommandPathMap = ParseFlowPathSelections(injectCommand.Element(KeyFlowPathSelections));

			CommandImmobilizationType = commandImmobilizationType;

            // Only ligand injections mark the solution as variable; other types leave
            // IsSolutionVariable unchanged.
            if (commandImmobilizationType == CommandTypeImmobilization.LigandInject)
			{
				IsSolutionVariable = true;
			}
		}

        private static XElement ValidateInjectCommand(XElement injectCommand)
        {
            if (injectCommand == null)
                throw new ArgumentNullException("injectCommand");

            return injectCommand;
        }
    }
}
