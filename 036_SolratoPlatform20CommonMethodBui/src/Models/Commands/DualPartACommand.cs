/*
 * Holds the A side of a dual command. It is created and owned by DualCommand, which forwards its
 * A-suffixed properties to this object's plain overrides and pushes flow-rate changes into it. Its
 * limits and injection volumes also come from DualCommandConfiguration, but contact time uses
 * PreInjectionTime and volume uses PreInjectionVolume rather than the parent's analyte settings.
 * It uses the same CommandType, name and identifier as its parent, so UpdateId and
 * NameAndIdForGroup add an A marker to keep the two parts apart.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
	public sealed class DualPartACommand : BaseCommand
	{
	    /// <summary>
	    /// FlowRate is not set here; the DualCommand constructor fills it in through its own
	    /// FlowRate setter right after creating this part.
	    /// </summary>
	    public DualPartACommand(string name, int nameIdentifier): base(CommandType.Dual, name, nameIdentifier)
		{
            IsSolutionVariable = true;
            IsContactTimeVariable = false;
			ContactTime = 60;
            UsePredipPosition = false;
		}

        /// <summary>
        /// For example, Name "Sample" and Comment "wash" give "Sample (A) - wash", and an empty
        /// comment gives "Sample (A)".
        /// </summary>
        public override string PartNameWithComment
        {
            get
            {
                if(!string.IsNullOrEmpty(Comment))
                {
                    return Name + " (A) - " + Comment;
                }

                return Name + " (A)";
            }
        }


        /// <summary>
        /// The flanking contact time is checked against the PreInjectionTime range, with 0 up to
        /// double.MaxValue when no configuration is loaded.
        /// </summary>
        public override ValidationDouble FlankingContactTimeValidationLimits()
        {
            double min = 0;
            double max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.PreInjectionTime.MinAsInt;
                max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.PreInjectionTime.MaxAsInt;
            }

            return new ValidationDouble(min, max);
        }

        /// <summary>
        /// This value and FlowRate are normally written through the parent's setters, which keep
        /// both parts equal.
        /// </summary>
        public override bool IsFlowRateVariable { get; set; }

	    public override int FlowRate { get; set; }

        public override bool IsSolutionVariable { get; set; }

        public override string SolutionName { get; set; }

        public override bool IsConcentrationVariable { get; set; }

        public override double? Concentration { get; set; }

	    public override double? MolecularWeight { get; set; }

	    public override bool IsMolecularWeightVariable { get; set; }

	    public override int ContactTime { get; set; }

        public override bool IsContactTimeVariable { get; set; }

        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// This reads the PreInjectionVolume range without a null check, so a configuration must be
        /// loaded before it is called.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                .DualCommandConfiguration.PreInjectionVolume.
                CurrentMinConfigurationValue;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                .DualCommandConfiguration.PreInjectionVolume.
                CurrentMaxConfigurationValue;
        }

	    public override string NameAndIdForGroup()
	    {
	        return base.NameAndIdForGroup() + "A";
	    }
        /// <summary>
        /// The "_A_" infix keeps the Id apart from the parent's; for example, CommandType Dual and
        /// NameIdentifier 3 give "Dual_A_3".
        /// </summary>
        protected override void UpdateId()
        {
            Id = CommandType + "_A_" + NameIdentifier;
        }

        /// <summary>
        /// This uses the same DualCommandConfiguration.FlowRate range as the parent, so shared
        /// flow-rate values pass the same check on both parts.
        /// </summary>
        public override ValidationDouble FlowRateValidationLimits()
        {
            double min = 0;
            double max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.FlowRate.MinReal;
                max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.FlowRate.MaxReal;
            }

            return new ValidationDouble(min, max);
        }
        
        /// <summary>
        /// Passing "this" as a DualPartACommand picks the calculator overload for the A part.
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
