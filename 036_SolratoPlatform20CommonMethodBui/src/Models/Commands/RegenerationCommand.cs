/*
 * Models a regeneration step whose settings live in plain overridden properties. It starts with a
 * 30 s contact time, a flow rate of 30, both flow cells and normal viscosity. IsHighViscosity
 * chooses which configuration block supplies the flow-rate limits, while injection-volume bounds
 * always come from RegenerationCommandConfiguration. The volume calculators are reached through
 * overloads chosen by this concrete type.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
	[DataContract(Name = "RegenerationCommand")]
	public sealed class RegenerationCommand : BaseCommand
	{
        public override bool UsePredipPosition { get; set; }

		public override bool IsSolutionVariable { get; set; }

        public override string SolutionName { get; set; }

        public override int ContactTime { get; set; }
		public override bool IsContactTimeVariable { get; set; }
        /// <summary>
        /// Besides being stored, this flag switches FlowRateValidationLimits between the
        /// high-viscosity and normal configurations.
        /// </summary>
        public override bool IsHighViscosity { get; set; }

        public override int FlowRate { get; set; }

        public override bool IsFlowRateVariable { get; set; }

        public override ValidationDouble FlowRateValidationLimits()
        {
            double min = 0;
            double max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                // With a configuration loaded, a high-viscosity command uses the
                // RegenerationHighViscosityCommandConfiguration range and any other uses the
                // normal one. Changing the flag therefore changes which limits apply to the
                // FlowRate already set.
                if (IsHighViscosity)
                {
                    min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                                .RegenerationHighViscosityCommandConfiguration.InjectionFlowRate.MinReal;
                    max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                                .RegenerationHighViscosityCommandConfiguration.InjectionFlowRate.MaxReal;
                }
                else
                {
                    min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                                .RegenerationCommandConfiguration.InjectionFlowRate.MinReal;
                    max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                                .RegenerationCommandConfiguration.InjectionFlowRate.MaxReal;
                }
            }
            
            return new ValidationDouble(min,max);
        }

		public RegenerationCommand(string name, int nameIdentifier) : base(CommandType.Regeneration, name, nameIdentifier)
		{
			IsSolutionVariable = false;
			IsContactTimeVariable = false;

			ContactTime = 30;
			IsFlowRateVariable = false;
			FlowRate = 30;
			FlowCellSelection = FlowCellSelectionType.Both;
			IsHighViscosity = false;
		}

        /// <summary>
        /// The volume range ignores IsHighViscosity and always reads the normal block. It also
        /// skips the null check, so a configuration must be loaded before this is called.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                .RegenerationCommandConfiguration.InjectionVolume.
                CurrentMinConfigurationValue;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                .RegenerationCommandConfiguration.InjectionVolume.
                CurrentMaxConfigurationValue;
        }

        /// <summary>
        /// Passing "this" as a RegenerationCommand selects the calculator overload for
        /// regeneration.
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
