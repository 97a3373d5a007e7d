/*
 * Models a single enhancement step that stores its settings in plain overridden properties. It
 * starts with a 60 s contact time, a flow rate of 10 and both flow cells selected. Flow-rate
 * limits and injection-volume bounds come from EnhancementCommandConfiguration. The volume
 * calculators are reached through overloads chosen by this concrete type.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
	[DataContract(Name = "EnhancementCommand")]
	public sealed class EnhancementCommand : BaseCommand
	{
	    /// <summary>
	    /// The solution, contact time and flow rate start as fixed values rather than variables, so
	    /// they stay constant across runs unless changed.
	    /// </summary>
	    public EnhancementCommand(string name, int nameIdentifier): base(CommandType.Enhancement, name, nameIdentifier)
		{
			 IsSolutionVariable = false;
            FlowCellSelection = FlowCellSelectionType.Both;
            IsContactTimeVariable = false;
			ContactTime = 60;
            IsFlowRateVariable = false;
			FlowRate = 10;
            UsePredipPosition = false;
		}

        public override bool IsSolutionVariable { get; set; }

        public override string SolutionName { get; set; }

        public override int FlowRate { get; set; }

        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// The range comes from the InjectionFlowRate setting. With no configuration loaded, the
        /// fallback is 0 up to double.MaxValue.
        /// </summary>
        public override ValidationDouble FlowRateValidationLimits()
        {
            double min = 0;
            double max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.EnhancementCommandConfiguration.InjectionFlowRate.MinReal;
                max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.EnhancementCommandConfiguration.InjectionFlowRate.MaxReal;
            }

            return new ValidationDouble(min, max);
        }

        public override bool IsConcentrationVariable { get; set; }

		public override double? Concentration { get; set; }

        public override bool IsMolecularWeightVariable { get; set; }
		
		public override double? MolecularWeight { get; set; }

        public override int ContactTime { get; set; }
        public override bool IsContactTimeVariable { get; set; }

        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// These volume bounds read the configuration without a null check, so one must be loaded
        /// first.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                .EnhancementCommandConfiguration.InjectionVolume.
                CurrentMinConfigurationValue;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                .EnhancementCommandConfiguration.InjectionVolume.
                CurrentMaxConfigurationValue;
        }

        /// <summary>
        /// Passing "this" as an EnhancementCommand selects the calculator overload for this type.
        /// </summary>
        protected override double GetRowVolume(Visitor.IInjectVolumeCalculator volumeCalculator, CommandVolumeCalculationParameters parameters)
        {
            return volumeCalculator.GetVolume(this, parameters);
        }

        public override double S1Volume(CommandVolumeCalculationParameters parameters, IInjectVolumeCalculator volumeCalculator)
        {
            return volumeCalculator.GetS1Volume(this, parameters);
        }
	}
}
