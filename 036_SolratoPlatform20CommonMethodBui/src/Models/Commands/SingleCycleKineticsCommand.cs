/*
 * Models a single-cycle kinetics step that injects several concentrations in one cycle,
 * ConcentrationsPerCycle of them (five by default). BuildPositionRowList creates injection rows
 * numbered 1 to that count, with rows 2 onward mapped from row 1. When UsePredipPosition is set,
 * it then adds one predip row per injection. RefreshPositionsRows brings an existing list to the
 * same shape by trimming or extending it. Flow-rate and dissociation-time limits come from the
 * configuration in InstrumentCommandConfigurationWrapper, falling back to 0 through
 * double.MaxValue when none is set. Volume figures are delegated to an IInjectVolumeCalculator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    [DataContract(Name = "SingleCycleKineticsCommand")]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleData))]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// Defaults: five concentrations with solution and molecular weight marked variable,
        /// contact time, dissociation time and flow rate fixed at 60, 60 and 30 and not variable,
        /// on both flow cells.
        /// </summary>
        public SingleCycleKineticsCommand(string name, int nameIdentifier)
            : base(CommandType.SingleCycleKinetics, name, nameIdentifier)
        {
            ConcentrationsPerCycle = 5;
            IsSolutionVariable = true;
            IsMolecularWeightVariable = true;
            IsContactTimeVariable = false;
            ContactTime = 60;
            IsDissociationTimeVariable = false;
            DissociationTime = 60;
            IsFlowRateVariable = false;
            FlowRate = 30;
            FlowCellSelection = FlowCellSelectionType.Both;
        }

        /// <summary>
        /// Sets how many injection rows the position-row methods build or keep; zero makes
        /// BuildPositionRowList return an empty list.
        /// </summary>
        public int ConcentrationsPerCycle { get; set; }

        public override bool IsSolutionVariable { get; set; }
        public override bool IsMolecularWeightVariable { get; set; }
        public override double? MolecularWeight { get; set; }

        public override string SolutionName { get; set; }

        /// <summary>
        /// Concentration is always reported as variable, and any assignment is discarded.
        /// </summary>
        public override bool IsConcentrationVariable
        {
            get { return true; }
            set { }
        }

        public override int ContactTime { get; set; }
        public override bool IsContactTimeVariable { get; set; }

        public override int FlowRate { get; set; }

        /// <summary>
        /// With no configuration the range is 0 to double.MaxValue; otherwise the real bounds of
        /// the configured injection flow rate are used.
        /// </summary>
        public override ValidationDouble FlowRateValidationLimits()
        {
            var min = 0.0;
            var max = double.MaxValue;
            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                    .SingleCycleKineticsCommandConfiguration.InjectionFlowRate.MinReal;
                max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                    .SingleCycleKineticsCommandConfiguration.InjectionFlowRate.MaxReal;
            }
            return new ValidationDouble(min, max);
        }

        public override bool IsFlowRateVariable { get; set; }

        public override int DissociationTime { get; set; }
        public override bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// Chooses the range by data collection rate. A missing rate callback or a rate of 1 uses
        /// DissociationTimeRange, and a rate of 10 uses Dissociation10And40HzTimeRange. Any other
        /// rate, like a missing configuration, leaves the 0 to double.MaxValue fallback.
        /// </summary>
        public override ValidationDouble DissociationTimeValidationLimits()
        {
            var min = 0.0;
            var max = double.MaxValue;
            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                if (InstrumentCommandConfigurationWrapper.DataCollectionRateCallback == null
                    || InstrumentCommandConfigurationWrapper.DataCollectionRateCallback.DataCollectionRate == 1)
                {
                    min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                        .SingleCycleKineticsCommandConfiguration.DissociationTimeRange.MinAsInt;
                    max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                        .SingleCycleKineticsCommandConfiguration.DissociationTimeRange.MaxAsInt;
                }
                else if (InstrumentCommandConfigurationWrapper.DataCollectionRateCallback.DataCollectionRate == 10)
                {
                    min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                        .SingleCycleKineticsCommandConfiguration.Dissociation10And40HzTimeRange.MinAsInt;
                    max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                        .SingleCycleKineticsCommandConfiguration.Dissociation10And40HzTimeRange.MaxAsInt;
                }
            }
            return new ValidationDouble(min, max);
        }

        /// <summary>
        /// Reports that this command supports custom variables, which RefreshCycleInstance
        /// refreshes on each cycle data.
        /// </summary>
        public override bool CanHaveCustomVariables()
        {
            return true;
        }

        /// <summary>
        /// Null data throws before anything changes. Custom variables are refreshed first; when the
        /// solution is not variable, the command-level SolutionName is then copied into the cycle
        /// data so every cycle shares it.
        /// </summary>
        public override void RefreshCycleInstance(CommandChannelCycleData commandChannelCycleData,
            PositionRowType positionRowType)
        {
            if (commandChannelCycleData == null)
            {
                throw new ArgumentNullException("commandChannelCycleData");
            }

            RefreshCustomVariables(commandChannelCycleData);

            if (!IsSolutionVariable)
            {
                commandChannelCycleData.SolutionName = SolutionName;
            }
        }

        public override void RefreshPositionsRows(List<ICommandPositionRow> positionRows,
            List<ChannelSelection> channelSelections)
        {
            if (positionRows == null)
            {
                throw new ArgumentNullException("positionRows");
            }

            // Only injection rows are counted, because predip rows reuse the same inject numbers.
            var injectionCount = positionRows.Count(x => x.PositionRowType == PositionRowType.Injection);

            // too many, remove some
            if (injectionCount > ConcentrationsPerCycle)
            {
                // Removal goes by inject number, so predip rows above the limit go too. For
                // example, with five concentrations and seven injections, every row numbered 6 or
                // 7 is dropped. Rows are expected to be numbered from 1 upward, as the builders
                // number them.
                positionRows.RemoveAll(x => x.InjectNumber > ConcentrationsPerCycle);
            }

            // not enought, add some
            if (positionRows.Count(x => x.PositionRowType == PositionRowType.Injection) < ConcentrationsPerCycle)
            {
                // Numbering continues after the existing count: with three injections and five
                // concentrations, the loop adds rows 4 and 5.
                var currentInjection = positionRows.Count(x => x.PositionRowType == PositionRowType.Injection);
                while (currentInjection < ConcentrationsPerCycle)
                {
                    var currentInjectionCont = currentInjection;
                    currentInjection = currentInjectionCont + 1;
                    // An empty list starts with a fresh row 1 built from the channel selections.
                    // Later rows are mapped copies of row 1, so row 1 must exist by then or First
                    // throws InvalidOperationException.
                    if (currentInjection == 1)
                    {
                        AddPositionsRow(positionRows, channelSelections, PositionRowType.Injection, SolutionName,
                            currentInjection);
                    }
                    else
                    {
                        AddPositionsRowMapped(positionRows,
                            positionRows.First(
                                x => x.PositionRowType == PositionRowType.Injection && x.InjectNumber == 1),
                            currentInjection);
                    }

                    // Each new injection gets its predip row at once, built from that injection's
                    // channels.
                    if (UsePredipPosition)
                    {
                        AddPredipPositionsRow(positionRows, PositionRowType.Predip,
                            positionRows.First(
                                x =>
                                    x.PositionRowType == PositionRowType.Injection &&
                                    x.InjectNumber == currentInjection).Channels, currentInjection);
                    }
                }
            }
            // Fills in predip rows still missing for the kept injections, or strips all predip
            // rows when predip is off.
            RefreshPredipPositionsRows(positionRows);
        }

        /// <summary>
        /// For each inject number from 1 to ConcentrationsPerCycle that has no predip row, adds one
        /// from the matching injection row's channels. An injection row must exist for every such
        /// number or First throws.
        /// </summary>
        private void RefreshPredipPositionsRows(List<ICommandPositionRow> positionRows)
        {
            if (UsePredipPosition)
            {
                for (var injectNumber = 1; injectNumber <= ConcentrationsPerCycle; injectNumber++)
                {
                    if (!positionRows.Any(x => x.PositionRowType == PositionRowType.Predip && x.InjectNumber == injectNumber))
                    {
                        AddPredipPositionsRow(positionRows, PositionRowType.Predip,
                            positionRows.First(
                                x =>
                                    x.PositionRowType == PositionRowType.Injection &&
                                    x.InjectNumber == injectNumber).Channels, injectNumber);
                    }
                }
            }
            else
            {
                // Remove any predip positions that might be left over
                positionRows.RemoveAll(x => x.PositionRowType == PositionRowType.Predip);
            }
        }

        /// <summary>
        /// All injection rows come first, then all predip rows, ordered injections 1..N and then
        /// predips 1..N; five concentrations with predip give ten rows.
        /// </summary>
        public override List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
        {
            var positionRows = new List<ICommandPositionRow>();

            int currentInjection;
            for (currentInjection = 1; currentInjection <= ConcentrationsPerCycle; currentInjection++)
            {
                if (currentInjection == 1)
                {
                    AddPositionsRow(positionRows, channelSelections, PositionRowType.Injection, SolutionName,
                        currentInjection);
                }
                else
                {
                    AddPositionsRowMapped(positionRows,
                        positionRows.First(
                            x => x.PositionRowType == PositionRowType.Injection && x.InjectNumber == 1),
                        currentInjection);
                }
            }

            if (UsePredipPosition)
            {
                for (currentInjection = 1; currentInjection <= ConcentrationsPerCycle; currentInjection++)
                {
                    AddPredipPositionsRow(positionRows, PositionRowType.Predip,
                        positionRows.First(
                            x =>
                                x.PositionRowType == PositionRowType.Injection &&
                                x.InjectNumber == currentInjection).Channels, currentInjection);
                }
            }
            return positionRows;
        }

        /// <summary>
        /// A null list or source row throws ArgumentNullException. Otherwise the source row is
        /// wrapped in a single-cycle-kinetics mapped row carrying the given inject number. One
        /// mapped channel is added per source channel, in source order.
        /// </summary>
        private static void AddPositionsRowMapped(List<ICommandPositionRow> positionRows, ICommandPositionRow positionRow, int injectNumber)
        {
            if (positionRows == null)
            {
                throw new ArgumentNullException("positionRows");
            }
            if (positionRow == null)
            {
                throw new ArgumentNullException("positionRow");
            }

            var commandPositionRowMapped = new CommandPositionRowMappedSingleCycleKinetics(positionRow)
            {
                InjectNumber = injectNumber
            };
            positionRows.Add(commandPositionRowMapped);

            foreach (var channel in positionRow.Channels)
            {
                commandPositionRowMapped.Channels.Add(
                    new CommandChannelCycleDataMappedSingleCycleKinetics(channel));
            }
        }

        public override PositioningVial CreatePositioningVial(Method method, ICommandChannelCycleData commandChannelCycleData, PositionRowType positionRowType)
        {
            //All conentration and MW variables are set to null when the channel is inactive. 
            var positioningVial = base.CreatePositioningVial(method, commandChannelCycleData, positionRowType);

            var concentration = method.IsChannelUsed(commandChannelCycleData.ChannelNumber) ? commandChannelCycleData.Concentration : null;
            var molecularWeight = method.IsChannelUsed(commandChannelCycleData.ChannelNumber) ? commandChannelCycleData.MolecularWeight : null;
            // The two With calls layer concentration and molecular weight over the vial built by
            // the base class.
            return positioningVial
                .WithConcentration(concentration)
                .WithMolecularWeight(molecularWeight);
        }

        /// <summary>
        /// These bounds are the current minimum and maximum of the configured single-cycle kinetics
        /// injection volume.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SingleCycleKineticsCommandConfiguration.InjectionVolume.CurrentMinConfigurationValue;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SingleCycleKineticsCommandConfiguration.InjectionVolume.CurrentMaxConfigurationValue;
        }

        /// <summary>
        /// Passing this, typed as this sealed class, lets overload resolution pick the calculator
        /// method for single-cycle kinetics; S1Volume does the same for the S1 volume.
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
