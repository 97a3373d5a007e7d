/*
 * Models a wash step that, unless UseRunningBuffer is set, draws from a single injection row
 * numbered 1. With running buffer no row is built, and refreshing removes an injection row.
 * Without running buffer, refreshing adds row 1 when no injection row exists. The flow rate
 * defaults to 30 on both flow cells.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
    [DataContract(Name = "WashCommand")]
    public sealed class WashCommand : BaseCommand
    {
        public WashCommand(string name, int nameIdentifier) :
            base(CommandType.Wash, name, nameIdentifier)
        {
            FlowCellSelection = FlowCellSelectionType.Both;
            FlowRate = 30;
        }

        public override bool IsSolutionVariable { get; set; }

        public override string SolutionName { get; set; }

        public override List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
        {
            var positionRows = new List<ICommandPositionRow>();
            // With running buffer there is no vial row, so an empty list is returned.
            if (UseRunningBuffer) return positionRows;

            // One injection row numbered 1, with a channel entry per selection in channel-number
            // order, each taking the command-level SolutionName.
            positionRows.Add(new CommandPositionRow { InjectNumber = 1, PositionRowType = PositionRowType.Injection });
            foreach (var channelSelection in channelSelections.OrderBy(x => x.ChannelNumber))
            {
                positionRows[0].Channels.Add(new CommandChannelCycleData(this, channelSelection.ChannelNumber,
                    SolutionName)
                {
                    IsChannelUsed = channelSelection.IsChannelUsed
                });
            }

            return positionRows;
        }

        public override void RefreshPositionsRows(List<ICommandPositionRow> positionRows,
            List<ChannelSelection> channelSelections)
        {
            if (UseRunningBuffer)
            {
                // Only the first injection row found is removed, so a list holding two keeps one.
                if (positionRows.Any(x => x.PositionRowType == PositionRowType.Injection))
                {
                    positionRows.Remove(positionRows.First(x => x.PositionRowType == PositionRowType.Injection));
                }
            }
            if (!UseRunningBuffer)
            {
                // Row 1 is added only when no injection row exists, so repeated refreshes do not
                // duplicate it. A variable solution starts with an empty name instead of
                // SolutionName.
                if (positionRows.All(x => x.PositionRowType != PositionRowType.Injection))
                {
                    AddPositionsRow(positionRows, channelSelections, PositionRowType.Injection,
                        IsSolutionVariable ? string.Empty : SolutionName, 1);
                }
            }
        }


        /// <summary>
        /// The bounds are fixed at 0 and 10000, not read from configuration.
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
        /// Passing this selects the calculator overload for wash commands, and S1Volume does the
        /// same.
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
