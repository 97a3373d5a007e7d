/*
 * Defines the ABA injection command, which runs a flanking-solution phase, an analyte-solution
 * phase and a dissociation phase. The constructor sets default values. Position rows are built as
 * an Injection row and a FlankingInjection row, plus a Predip row that reuses the flanking
 * channels. RefreshCycleInstance and CreatePositioningRow look at the row type to choose a
 * solution name or a vial group. Volume checks add the flanking contact time, the contact time and
 * the dissociation time, and compare the resulting volume with the total-volume limits of the ABA
 * section of the static instrument configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    /// <summary>
    /// The class is serialized under this fixed contract name, so renaming the class does not
    /// change its serialized name.
    /// </summary>
    [DataContract(Name = "AbaCommand")]
    public sealed class AbaCommand : BaseCommand
    {
        /// <summary>
        /// The defaults make the analyte solution variable and the flanking solution fixed. Contact
        /// times are 60 and 45 and the dissociation time is 30, with a flow rate of 30. None of the
        /// times or the flow rate is variable, so ValidateStaticTotalVolume checks a freshly
        /// created command.
        /// </summary>
        public AbaCommand(string name, int nameIdentifier)
            : base(CommandType.Aba, name, nameIdentifier)
        {
            IsSolutionVariable = true;
            IsSolutionFlankingVariable = false;
            FlowCellSelection = FlowCellSelectionType.Both;
            IsContactTimeVariable = false;
            ContactTime = 60;
            IsFlowRateVariable = false;
            FlowRate = 30;
            UsePredipPosition = false;
            DissociationTime = 30;
            IsDissociationTimeVariable = false;
            FlankingContactTime = 45;
        }

        public override bool IsSolutionVariable { get; set; }
        public override string SolutionName { get; set; }
        public override bool IsSolutionFlankingVariable { get; set; }
        public override string SolutionNameFlanking { get; set; }
        /// <summary>
        /// CreatePositioningRow assigns this group to FlankingInjection rows. PositioningGroup and
        /// PredipGroup serve the other row types.
        /// </summary>
        public PositioningGroup FlankingSolutionGroup { get; set; }

        public override int FlowRate { get; set; }

        /// <summary>
        /// Reads the real-valued flow-rate range from the ABA configuration. If no instrument
        /// configuration is loaded, the limits fall back to 0 and double.MaxValue, so any
        /// non-negative value passes.
        /// </summary>
        public override ValidationDouble FlowRateValidationLimits()
        {
            double min = 0;
            var max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.FlowRate.MinReal;
                max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.FlowRate.MaxReal;
            }

            return new ValidationDouble(min, max);
        }

        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// The dissociation time is checked against the PostInjectionTime range of the ABA
        /// configuration. That range is read as integers. Without a configuration the limits are 0
        /// and double.MaxValue.
        /// </summary>
        public override ValidationDouble DissociationTimeValidationLimits()
        {
            double min = 0;
            var max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.PostInjectionTime.MinAsInt;
                max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.PostInjectionTime.MaxAsInt;
            }

            return new ValidationDouble(min, max);
        }

        public override bool IsConcentrationVariable { get; set; }
        public override double? Concentration { get; set; }
        public override double? MolecularWeight { get; set; }
        public override bool IsMolecularWeightVariable { get; set; }

        public override int ContactTime { get; set; }
        public override bool IsFlankingContactTimeVariable { get; set; }

        public override int FlankingContactTime { get; set; }

        /// <summary>
        /// The flanking contact time is checked against the PreInjectionTime range. It uses the
        /// same fallback to 0 and double.MaxValue when no configuration is present.
        /// </summary>
        public override ValidationDouble FlankingContactTimeValidationLimits()
        {
            double min = 0;
            var max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.PreInjectionTime.MinAsInt;
                max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.PreInjectionTime.MaxAsInt;
            }

            return new ValidationDouble(min, max);
        }

        public override bool IsContactTimeVariable { get; set; }
        public override bool UsePredipPosition { get; set; }

        public override bool CanHaveCustomVariables()
        {
            return true;
        }

        /// <summary>
        /// Returns the rows in this order: Injection, then FlankingInjection, then Predip if
        /// UsePredipPosition is set. Callers that look rows up by type rely on these types being
        /// present.
        /// </summary>
        public override List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
        {
            var list = new List<ICommandPositionRow>();
            // The Injection row carries SolutionName and the FlankingInjection row carries
            // SolutionNameFlanking. RefreshCycleInstance and CreatePositioningRow depend on this
            // pairing.
            AddPositionsRow(list, channelSelections, PositionRowType.Injection, SolutionName, 1);
            AddPositionsRow(list, channelSelections, PositionRowType.FlankingInjection, SolutionNameFlanking, 1);

            // The predip row copies the channels of the FlankingInjection row, so that row must
            // already be in the list. First would throw if it were missing.
            if (UsePredipPosition)
            {
                var predipReferenceChannels = list.First(x => x.PositionRowType == PositionRowType.FlankingInjection).Channels;
                AddPredipPositionsRow(list, PositionRowType.Predip, predipReferenceChannels, 1);
            }

            return list;
        }

        /// <summary>
        /// The predip channels come from the FlankingInjection row. This matches
        /// BuildPositionRowList, and First throws if no such row is passed.
        /// </summary>
        internal override List<ICommandChannelCycleData> PredipMappedChannels(List<ICommandPositionRow> positionRows)
        {
            var analytePositionRow = positionRows.First(x => x.PositionRowType == PositionRowType.FlankingInjection);
            return analytePositionRow.Channels;
        }

        /// <summary>
        /// The row type decides which command-level name is copied into the cycle data.
        /// FlankingInjection rows take SolutionNameFlanking, and every other row type, Predip
        /// included, takes SolutionName. When the matching flag marks the solution as variable, the
        /// cycle keeps its own name. Custom variables are refreshed first in both cases.
        /// </summary>
        public override void RefreshCycleInstance(CommandChannelCycleData commandChannelCycleData, PositionRowType positionRowType)
        {
            if (commandChannelCycleData == null)
            {
                throw new ArgumentNullException("commandChannelCycleData");
            }

            RefreshCustomVariables(commandChannelCycleData);

            if (positionRowType == PositionRowType.FlankingInjection)
            {
                if (!IsSolutionFlankingVariable)
                {
                    commandChannelCycleData.SolutionName = SolutionNameFlanking;
                }
            }
            else
            {
                if (!IsSolutionVariable)
                {
                    commandChannelCycleData.SolutionName = SolutionName;
                }
            }
        }

        /// <summary>
        /// The row volume comes from the calculator through GetRowVolume before the row is built.
        /// The row keeps the locked state and the type of the source row.
        /// </summary>
        public override PositioningRow CreatePositioningRow(Method method, CommandVolumeCalculationParameters parameters, IInjectVolumeCalculator volumeCalculator)
        {
            var positionRow = parameters.PositionRow;
            if (positionRow == null)
            {
                throw new ArgumentNullException("parameters", "parameters.PositionRow is null");
            }

            var rowVolume = GetRowVolume(volumeCalculator, parameters);
            var row = new PositioningRow(positionRow.PositionLocked, rowVolume, positionRow.PositionRowType);

            // Each row type takes its vial group: Predip uses PredipGroup, FlankingInjection uses
            // FlankingSolutionGroup, and all other types use PositioningGroup.
            switch (positionRow.PositionRowType)
            {
                case PositionRowType.Predip:
                    row.Group = PredipGroup;
                    break;

                case PositionRowType.FlankingInjection:
                    row.Group = FlankingSolutionGroup;
                    break;

                default:
                    row.Group = PositioningGroup;
                    break;
            }

            // Vial slot i is filled from channel i. The row's Vials collection must therefore hold
            // at least as many slots as the source row has channels.
            for (int i = 0; i < positionRow.Channels.Count; i++)
            {
                row.Vials[i] = CreatePositioningVial(method, positionRow.Channels[i], positionRow.PositionRowType);
            }

            return row;
        }

        /// <summary>
        /// The allowed injection volume is the AnalyteVolume range of the current configuration.
        /// This applies to each single injection, while the methods below cover the whole ABA
        /// sequence.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.AnalyteVolume.CurrentMinConfigurationValue;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.AnalyteVolume.CurrentMaxConfigurationValue;
        }

        /// <summary>
        /// This limit and the maximum below bound the combined ABA volume that
        /// ValidateDynamicTotalVolume computes.
        /// </summary>
        public double FetchAllowedMinAbaTotalVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.TotalVolume.CurrentMinConfigurationValue;
        }

        public double FetchAllowedMaxAbaTotalVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.AbaCommandConfiguration.TotalVolume.CurrentMaxConfigurationValue;
        }

        /// <summary>
        /// When any of the three times or the flow rate is variable, the total depends on per-row
        /// values, so a neutral result is returned with volume 0, no problem and limits 0.
        /// Otherwise every input is command-level. The null rows passed on are then never read,
        /// because each row is only dereferenced when its flag is set.
        /// </summary>
        public VolumeValidationResult ValidateStaticTotalVolume()
        {
            if (IsFlankingContactTimeVariable || IsContactTimeVariable || IsDissociationTimeVariable || IsFlowRateVariable)
            {
                return new VolumeValidationResult(0, VolumeValidationProblemType.None, 0, 0);
            }

            return ValidateDynamicTotalVolume(null, null);
        }

        /// <summary>
        /// Each input comes from a row only when its variable flag is set. The flanking row
        /// supplies the flanking contact time and the dissociation time, and the analyte row
        /// supplies the contact time and the flow rate. A caller must pass non-null rows for any
        /// flag that is set.
        /// </summary>
        public VolumeValidationResult ValidateDynamicTotalVolume(ICommandPositionRow analytePositionRow, ICommandPositionRow flankingPositionRow)
        {
            var flankingTime = IsFlankingContactTimeVariable ? flankingPositionRow.ContactTime : FlankingContactTime;
            var analyteTime = IsContactTimeVariable ? analytePositionRow.ContactTime : ContactTime;
            var dissociationTime = IsDissociationTimeVariable ? flankingPositionRow.DissociationTime : DissociationTime;
            var flowRate = IsFlowRateVariable ? analytePositionRow.FlowRate : FlowRate;

            // With the defaults the summed time is 45 + 60 + 30 = 135. This is converted to a
            // volume at flow rate 30 by the shared base calculation.
            var injectVolume = CalculateVolumeAsDouble(flankingTime + analyteTime + dissociationTime, flowRate);

            var volumeProblemType = VolumeValidationProblemType.None;
            // The configured total limits are rounded to whole numbers with Convert.ToInt32 before
            // the comparison and before being reported.
            var min = Convert.ToInt32(FetchAllowedMinAbaTotalVolume());
            var max = Convert.ToInt32(FetchAllowedMaxAbaTotalVolume());

            if (injectVolume < min)
            {
                volumeProblemType = VolumeValidationProblemType.AbaTooSmallVolume;
            }

            // This check runs after the too-small check, so it wins if both conditions were ever
            // true.
            if (injectVolume > max)
            {
                volumeProblemType = VolumeValidationProblemType.AbaTooLargeVolume;
            }

            return new VolumeValidationResult(injectVolume, volumeProblemType, min, max);
        }

        /// <summary>
        /// Passing this, typed as AbaCommand, lets the calculator apply its ABA-specific volume
        /// handling. S1Volume below dispatches the same way.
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
