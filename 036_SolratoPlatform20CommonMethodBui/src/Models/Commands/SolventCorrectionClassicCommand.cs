/*
 * Models a classic solvent-correction step that injects NumberOfSolutionsPerCycle solutions (four
 * by default), one injection row each. Every row holds one channel entry per channel selection,
 * sorted by channel number, and takes its solution name from the row's inject number.
 * RefreshPositionsRows trims or extends an existing list by position so it holds exactly that many
 * rows. No per-cycle refresh is done, and the injection volume bounds are fixed at 0 and 10000.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    [DataContract(Name = "SolventCorrectionClassicCommand")]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        public SolventCorrectionClassicCommand(string name, int nameIdentifier) :
            base(CommandType.SolventCorrectionClassic, name, nameIdentifier)
        {
            NumberOfSolutionsPerCycle = 4;
            FlowRate = 30;
            IsFlowRateVariable = false;
            ContactTime = 20;
            IsContactTimeVariable = false;
            FlowCellSelection = FlowCellSelectionType.Both;
        }

        public int NumberOfSolutionsPerCycle { get; set; }

        public override int FlowRate { get; set; }
        public override bool IsFlowRateVariable { get; set; }

        public override int ContactTime { get; set; }
        public override bool IsContactTimeVariable { get; set; }

        public override void RefreshPositionsRows(List<ICommandPositionRow> positionRows,
            List<ChannelSelection> channelSelections)
        {
            if (positionRows == null)
            {
                throw new ArgumentNullException("positionRows");
            }

            // Trimming goes by position, not inject number: six rows with four solutions calls
            // RemoveRange(4, 2), keeping the first four.
            if (positionRows.Count > NumberOfSolutionsPerCycle)
            {
                positionRows.RemoveRange(NumberOfSolutionsPerCycle, positionRows.Count - NumberOfSolutionsPerCycle);
            }

            // New rows are numbered from count + 1: with two rows and four solutions, rows 3 and 4
            // are added.
            if (positionRows.Count < NumberOfSolutionsPerCycle)
            {
                for (var i = positionRows.Count; i < NumberOfSolutionsPerCycle; i++)
                {
                    positionRows.Add(CreatePositionRow(channelSelections, i+1));
                }
            }
        }

        public override List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
        {
            var positionRows = new List<ICommandPositionRow>();
            for (var solutionIndex = 1; solutionIndex <= NumberOfSolutionsPerCycle; solutionIndex++)
            {
                var positionRow = CreatePositionRow(channelSelections, solutionIndex);
                positionRows.Add(positionRow);
            }

            return positionRows;
        }

        private CommandPositionRow CreatePositionRow(IList<ChannelSelection> channelSelections, int injectNumber)
        {
            // InjectNumber is set in the initializer, before the channels are built, because
            // GetSolutionName reads it from this row.
            var positionRow = new CommandPositionRow
            {
                PositionRowType = PositionRowType.Injection,
                InjectNumber = injectNumber
            };

            // Sorting by channel number gives the same channel order whatever order the selections
            // arrive in.
            foreach (var channelSelection in channelSelections.OrderBy(x => x.ChannelNumber))
            {
                var commandChannelCycleData = new CommandChannelCycleData(this, channelSelection.ChannelNumber,
                    GetSolutionName(positionRow))
                {
                    IsChannelUsed = channelSelection.IsChannelUsed
                };
                positionRow.Channels.Add(commandChannelCycleData);
            }

            return positionRow;
        }

        /// <summary>
        /// For example, inject number 3 gives "Solvent Correction 3".
        /// </summary>
        public override string GetSolutionName(ICommandPositionRow commandPositionRow)
        {
            return "Solvent Correction " + commandPositionRow.InjectNumber;
        }

        /// <summary>
        /// Per-cycle data is left unchanged; each channel's solution name is set when its row is
        /// created.
        /// </summary>
        public override void RefreshCycleInstance(CommandChannelCycleData commandChannelCycleData,
            PositionRowType positionRowType)
        {
        }

        /// <summary>
        /// The bounds are fixed at 0 and 10000 and are not read from the instrument configuration.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return 0;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return 10000;
        }

        /// <summary>
        /// Passing this selects the calculator overload for this command type, and S1Volume does
        /// the same.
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
