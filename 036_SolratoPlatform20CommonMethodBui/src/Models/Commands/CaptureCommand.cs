/*
 * Defines the capture command, which injects a single solution. It sets its own defaults, draws
 * its flow-rate and injection-volume limits from the capture section of the instrument
 * configuration, and routes volume calculations to the calculator's capture handling.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    [DataContract(Name = "CaptureCommand")]
    public sealed class CaptureCommand : BaseCommand
    {
        /// <summary>
        /// These constants hold the constructor defaults for contact time and flow rate.
        /// </summary>
        private const int DefaultContactTime = 60;
        private const int DefaultFlowRate = 10;

        public override bool IsSolutionVariable { get; set; }
        public override string SolutionName { get; set; }
        public override int ContactTime { get; set; }

        /// <summary>
        /// The configuration is read without a null check, so one must be loaded before the volume
        /// limits are requested.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.CaptureCommandConfiguration.VolumeRange.CurrentMinConfigurationValue;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.CaptureCommandConfiguration.VolumeRange.CurrentMaxConfigurationValue;
        }

        public override bool IsContactTimeVariable { get; set; }
        public override bool IsConcentrationVariable { get; set; }
        public override double? Concentration { get; set; }
        public override bool IsMolecularWeightVariable { get; set; }
        public override double? MolecularWeight { get; set; }
        public override bool UsePredipPosition { get; set; }

        public override int FlowRate { get; set; }

        /// <summary>
        /// Uses the real-valued capture flow-rate range. The limits fall back to 0 and
        /// double.MaxValue when no configuration is present.
        /// </summary>
        public override ValidationDouble FlowRateValidationLimits()
        {
            double min = 0;
            var max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.CaptureCommandConfiguration.FlowRateRange.MinReal;
                max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.CaptureCommandConfiguration.FlowRateRange.MaxReal;
            }

            return new ValidationDouble(min, max);
        }

        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// The solution, contact time and flow rate start as fixed values rather than variables.
        /// Flow cell selection defaults to Second, where the other commands here use Both.
        /// </summary>
        public CaptureCommand(string name, int nameIdentifier)
            : base(CommandType.Capture, name, nameIdentifier)
        {
            IsSolutionVariable = false;
            IsContactTimeVariable = false;
            ContactTime = DefaultContactTime;
            IsFlowRateVariable = false;
            FlowRate = DefaultFlowRate;
            FlowCellSelection = FlowCellSelectionType.Second;
        }

        public override bool CanHaveCustomVariables()
        {
            return true;
        }

        /// <summary>
        /// Passing this, typed as CaptureCommand, lets the calculator choose its capture-specific
        /// volume handling.
        /// </summary>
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
