/*
 * Defines the analyte injection command. Its flow-rate, dissociation-time and injection-volume
 * limits depend on the selected InjectionType, and the dissociation-time limits also depend on the
 * data collection rate. When mixing is enabled, the inject-volume check also adds a fixed amount
 * and a configured extra-volume expression. The result is compared with the mix volume range as
 * well as the per-injection range. Most limits come from the sample command section of the static
 * instrument configuration, and defaults apply when that configuration is absent.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    [DataContract(Name = "AnalyteCommand")]
    public class AnalyteCommand : BaseCommand
    {
        /// <summary>
        /// Selects which configuration ranges apply. HighPerformance, LowSampleConsumption and
        /// CleanScreen each have their own flow-rate, dissociation-time and volume ranges.
        /// </summary>
        public InjectionType InjectionType { get; set; }
        public sealed override bool IsSolutionVariable { get; set; }
        public override string SolutionName { get; set; }
        public override bool IsConcentrationVariable { get; set; }
        public override double? Concentration { get; set; }

        public override bool IsDilutionVariable { get; set; }
        public override double? Dilution { get; set; }

        public override bool IsMolecularWeightVariable { get; set; }
        public override double? MolecularWeight { get; set; }

        public sealed override bool IsMix { get; set; }
        public sealed override int MixFraction { get; set; }

        /// <summary>
        /// The fraction range is the mix ratio range mirrored around 100. The configured maximum
        /// sets the lower fraction limit and the configured minimum sets the upper one. For
        /// example, a mix ratio range of 20 to 70 gives fraction limits of 30 to 80. Without a
        /// configuration the limits are 0 to 100.
        /// </summary>
        public override ValidationDouble FractionValidationLimits()
        {
            double min = 0;
            double max = 100;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = 100 - InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.Mix.MixRatioRange.MaxAsInt;
                max = 100 - InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.Mix.MixRatioRange.MinAsInt;
            }

            return new ValidationDouble(min, max);
        }

        public override int StabilizationPeriod { get; set; }

        /// <summary>
        /// The limits come from the mix wait-time range. If no configuration is loaded, the method
        /// returns early with 0 to 100.
        /// </summary>
        public ValidationDouble StabilizationPeriodValidationLimits()
        {
            double min = 0;
            double max = 100;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration == null)
            {
                return new ValidationDouble(min, max);
            }

            min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.Mix.MixWaitTimeRange.MinAsInt;
            max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.Mix.MixWaitTimeRange.MaxAsInt;
            return new ValidationDouble(min, max);
        }

        public override bool IsStabilizationPeriod { get; set; }

        public sealed override int FlowRate { get; set; }
        public sealed override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// If the InjectionType matches none of the three cases, the 0 to 100 defaults stay in
        /// place even when a configuration is loaded.
        /// </summary>
        public override ValidationDouble FlowRateValidationLimits()
        {
            double min = 0;
            double max = 100;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                switch (InjectionType)
                {
                    case InjectionType.HighPerformance:
                        min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.FlowRateRangeHighPerformance.MinReal;
                        max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.FlowRateRangeHighPerformance.MaxReal;
                        break;
                    case InjectionType.LowSampleConsumption:
                        min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.FlowRateRangeLowConsumption.MinReal;
                        max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.FlowRateRangeLowConsumption.MaxReal;
                        break;
                    case InjectionType.CleanScreen:
                        min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.FlowRateRangeCleanScreen.MinReal;
                        max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.FlowRateRangeCleanScreen.MaxReal;
                        break;
                }
            }

            return new ValidationDouble(min, max);
        }

        public sealed override int DissociationTime { get; set; }
        public sealed override bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// The defaults of 0 to double.MaxValue remain when no configuration is loaded, or when the
        /// data collection rate matches neither branch below.
        /// </summary>
        public override ValidationDouble DissociationTimeValidationLimits()
        {
            double min = 0;
            double max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                // A missing rate callback is treated like a rate of 1, so the standard ranges
                // apply. A rate of 10 selects the 10And40Hz ranges. Any other rate keeps the
                // defaults.
                if (InstrumentCommandConfigurationWrapper.DataCollectionRateCallback == null || InstrumentCommandConfigurationWrapper.DataCollectionRateCallback.DataCollectionRate == 1)
                {
                    switch (InjectionType)
                    {
                        case InjectionType.HighPerformance:
                            min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeHighPerformance.MinAsInt;
                            max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeHighPerformance.MaxAsInt;
                            break;
                        case InjectionType.LowSampleConsumption:
                            min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeLowConsumption.MinAsInt;
                            max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeLowConsumption.MaxAsInt;
                            break;
                        case InjectionType.CleanScreen:
                            min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeCleanScreen.MinAsInt;
                            max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeCleanScreen.MaxAsInt;
                            break;
                    }
                }
                else if (InstrumentCommandConfigurationWrapper.DataCollectionRateCallback.DataCollectionRate == 10)
                {
                    // Uses the same three-way choice by InjectionType as above, but with the
                    // ranges for the higher collection rate. An unmatched type keeps the defaults.
                    switch (InjectionType)
                    {
                        case InjectionType.HighPerformance:
                            min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeHighPerformance10And40Hz.MinAsInt;
                            max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeHighPerformance10And40Hz.MaxAsInt;
                            break;
                        case InjectionType.LowSampleConsumption:
                            min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeLowConsumption10And40Hz.MinAsInt;
                            max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeLowConsumption10And40Hz.MaxAsInt;
                            break;
                        case InjectionType.CleanScreen:
                            min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeCleanScreen10And40Hz.MinAsInt;
                            max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.DissTimeRangeCleanScreen10And40Hz.MaxAsInt;
                            break;
                    }
                }
            }

            return new ValidationDouble(min, max);
        }

        /// <summary>
        /// HighPerformance, and any value not listed, falls through to the high-performance volume
        /// range. The configuration is read without a null check, so one must already be loaded.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            switch (InjectionType)
            {
                case InjectionType.LowSampleConsumption:
                    return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.VolumeRangeLowConsumption.CurrentMinConfigurationValue;

                case InjectionType.CleanScreen:
                    return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.VolumeRangeCleanScreen.CurrentMinConfigurationValue;

                default:
                    return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.VolumeRangeHighPerformance.CurrentMinConfigurationValue;
            }
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            switch (InjectionType)
            {
                case InjectionType.LowSampleConsumption:
                    return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.VolumeRangeLowConsumption.CurrentMaxConfigurationValue;

                case InjectionType.CleanScreen:
                    return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.VolumeRangeCleanScreen.CurrentMaxConfigurationValue;

                default:
                    return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.VolumeRangeHighPerformance.CurrentMaxConfigurationValue;
            }
        }

        public sealed override int ContactTime { get; set; }
        public sealed override bool IsContactTimeVariable { get; set; }
        public override bool UsePredipPosition { get; set; }

        public override bool IsMixSolutionVariable { get; set; }
        public override bool IsMixFractionVariable { get; set; }

        /// <summary>
        /// Sets the defaults for a plain analyte command: high-performance injection, a variable
        /// solution, and contact and dissociation times of 60 at flow rate 30. Mixing is off, with
        /// a fraction of 50.
        /// </summary>
        public AnalyteCommand(string name, int nameIdentifier)
            : base(CommandType.Analyte, name, nameIdentifier)
        {
            InjectionType = InjectionType.HighPerformance;
            IsSolutionVariable = true;
            IsContactTimeVariable = false;
            ContactTime = 60;
            IsDissociationTimeVariable = false;
            DissociationTime = 60;
            IsFlowRateVariable = false;
            FlowRate = 30;
            FlowCellSelection = FlowCellSelectionType.Both;
            MixFraction = 50;
            IsMix = false;
        }

        /// <summary>
        /// Assigns none of the defaults set by the other constructor. Callers that pass their own
        /// CommandType must set InjectionType, the times, the flow rate and the mix settings
        /// themselves.
        /// </summary>
        public AnalyteCommand(CommandType commandType, string name, int nameIdentifier)
            : base(commandType, name, nameIdentifier)
        {
        }

        public override bool CanHaveCustomVariables()
        {
            return true;
        }

        /// <summary>
        /// Chooses the inject configuration block with the same InjectionType mapping as the volume
        /// ranges. The default branch covers HighPerformance.
        /// </summary>
        private IInjectConfiguration GetInjectConfiguration(IInstrumentCommandConfiguration instrumentCommandConfiguration)
        {
            IInjectConfiguration injectConfiguration;
            switch (InjectionType)
            {
                case InjectionType.LowSampleConsumption:
                    injectConfiguration = instrumentCommandConfiguration.SampleCommandConfiguration.LowSampleConsumption;
                    break;

                case InjectionType.CleanScreen:
                    injectConfiguration = instrumentCommandConfiguration.SampleCommandConfiguration.CleanScreen;
                    break;

                default:
                    injectConfiguration = instrumentCommandConfiguration.SampleCommandConfiguration.HighPerformance;
                    break;
            }

            return injectConfiguration;
        }

        /// <summary>
        /// Without mixing, the base validation applies unchanged. The rest of the method runs only
        /// for mix injections.
        /// </summary>
        public override VolumeValidationResult ValidateInjectVolume(ICommandPositionRow positionRow)
        {
            if (!IsMix)
            {
                return base.ValidateInjectVolume(positionRow);
            }

            // The contact time and flow rate come from the position row only when they are marked
            // variable. Otherwise the command-level values are used.
            var contactTime = IsContactTimeVariable ? positionRow.ContactTime : ContactTime;
            var flowRate = IsFlowRateVariable ? positionRow.FlowRate : FlowRate;
            var injectVolume = CalculateVolumeAsDouble(contactTime, flowRate);

            var volumeProblemType = VolumeValidationProblemType.None;
            var injectConfiguration = GetInjectConfiguration(InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration);
            var expressionEvaluator = MethodMdlHandlerCommands.CreateExpressionEvaluator(this, positionRow);

            // The extra volume is an expression from the inject configuration. It is evaluated
            // against this command and the given row, so it can depend on row values.
            var extraVolume = expressionEvaluator.EvaluateNumber(injectConfiguration.InjectExtraVolume);

            // The mix total is the inject volume plus a fixed 10 plus the evaluated extra volume.
            // It is this total, not the inject volume alone, that is checked against the mix
            // volume range.
            var totalVolume = injectVolume + 10 + extraVolume;
            var mixTotalMin = Convert.ToInt32(InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.Mix.VolumeRange.CurrentMinConfigurationValue);
            var mixTotalMax = Convert.ToInt32(InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SampleCommandConfiguration.Mix.VolumeRange.CurrentMaxConfigurationValue);

            if (totalVolume < mixTotalMin)
            {
                volumeProblemType = VolumeValidationProblemType.MixTooSmallVolume;
            }

            if (totalVolume > mixTotalMax)
            {
                volumeProblemType = VolumeValidationProblemType.MixTooLargeVolume;
            }

            // The checks run in sequence, and each one that matches overwrites the previous
            // result. A per-injection problem therefore hides any mix-total problem. For example,
            // if the total exceeds the mix maximum and the inject volume is also below its
            // minimum, the result is TooSmallVolume.
            if (injectVolume < FetchAllowedMinInjectionVolume())
            {
                volumeProblemType = VolumeValidationProblemType.TooSmallVolume;
            }

            if (injectVolume > FetchAllowedMaxInjectionVolume())
            {
                volumeProblemType = VolumeValidationProblemType.TooLargeVolume;
            }

            var min = Convert.ToInt32(FetchAllowedMinInjectionVolume());
            var max = Convert.ToInt32(FetchAllowedMaxInjectionVolume());
            var volume = injectVolume;

            // Only when the final problem is a mix problem does the result report the total volume
            // and the mix limits. In every other case, None included, it reports the inject volume
            // and the per-injection limits rounded to whole numbers.
            if (volumeProblemType == VolumeValidationProblemType.MixTooSmallVolume || volumeProblemType == VolumeValidationProblemType.MixTooLargeVolume)
            {
                min = mixTotalMin;
                max = mixTotalMax;
                volume = totalVolume;
            }

            return new VolumeValidationResult(volume, volumeProblemType, min, max);
        }

        /// <summary>
        /// Passing this, typed as AnalyteCommand, lets the calculator select its analyte handling.
        /// S1Volume dispatches the same way.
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
