/*
 * Builds and manages the position rows of one command, and recursively of its child commands, for
 * the chosen channels. Rows come from the command's BuildPositionRowList, and each row holds
 * channel cycle data objects for its channels. Lookups find the first row of a type or inject,
 * channel changes rewrite solution names per row type, Refresh lets the command update the rows
 * before each channel refreshes, and disposal passes down to every channel of every row.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.Positions;

    [DataContract(Name = "CommandCycleData")]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    public partial class CommandCycleData : IDisposable
    {
        /// <summary>
        /// Leaves PositionRows and the child list null, so the methods below that walk them throw
        /// until they are set.
        /// </summary>
        public CommandCycleData()
        {
        }

        /// <summary>
        /// Each child command gets its own cycle data built with the same channel selections,
        /// giving a tree that follows the command tree.
        /// </summary>
        public CommandCycleData(BaseCommand command, IList<ChannelSelection> channelSelections)
        {
            Command = command;
            PositionRows = command.BuildPositionRowList(channelSelections);

            ChildCommandCycleDataList = new List<CommandCycleData>();
            foreach (var childCommand in command.ChildCommands)
            {
                ChildCommandCycleDataList.Add(new CommandCycleData(childCommand, channelSelections));
            }
        }

        /// <summary>
        /// Starts with no rows and no children.
        /// </summary>
        public CommandCycleData(BaseCommand command)
        {
            this.Command = command;
            this.PositionRows = new List<ICommandPositionRow>();
            this.ChildCommandCycleDataList = new List<CommandCycleData>();
        }

        public List<ICommandPositionRow> PositionRows { get; set; }

        public BaseCommand Command { get; private set; }

        public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

        private bool _disposed;

        public virtual void ClearPositions()
        {
        }

        /// <summary>
        /// Throws InvalidOperationException when no row has the type, as First does.
        /// </summary>
        public ICommandPositionRow GetFirstRowOfType(PositionRowType type)
        {
            return PositionRows.First(r => r.PositionRowType == type);
        }

        /// <summary>
        /// Reads the position from the row's first channel only.
        /// </summary>
        public InjectPosition GetPositionForFirstRowOfType(PositionRowType type)
        {
            return GetFirstRowOfType(type).Channels[0].SolutionPosition;
        }

        public ICommandPositionRow GetFirstRowOfInjectAndType(int inject, PositionRowType type)
        {
            return PositionRows.First(r => r.PositionRowType == type && r.InjectNumber == inject);
        }

        /// <summary>
        /// Every row must hold a channel with this number, since Find returns null otherwise and
        /// the next line throws. Rows of other types get only the flag change; their solution names
        /// stay as they are.
        /// </summary>
        public virtual void SetIsChannelUsed(int channelNumber, bool value, string runningBuffer)
        {
            foreach(ICommandPositionRow row in PositionRows)
            {
                ICommandChannelCycleData channel = row.Channels.Find(x => x.ChannelNumber == channelNumber);
                channel.IsChannelUsed = value;

                switch(row.PositionRowType)
                {
                    case PositionRowType.FlankingInjection:
                        UpdateChannelValues(value, runningBuffer, channel, Command.SolutionNameFlanking);
                        break;
                    case PositionRowType.Injection:
                        UpdateChannelValues(value, runningBuffer, channel, Command.GetSolutionName(row));
                        break;
                    case PositionRowType.MixSolution:
                        UpdateChannelValues(value, runningBuffer, channel, Command.MixSolution);
                        break;
                }
            }
        }

        /// <summary>
        /// A used channel gets the command's solution name, or an empty name when the command marks
        /// the solution variable; an unused channel gets the running buffer name, so turning
        /// channel 2 off sets its name to runningBuffer.
        /// </summary>
        private void UpdateChannelValues(bool channelUsed, string runningBuffer, ICommandChannelCycleData channel, string commandSolutionName)
        {
            if(channelUsed)
            {
                channel.SolutionName = Command.IsSolutionVariable ? string.Empty : commandSolutionName;
            }
            else
            {
                channel.SolutionName = runningBuffer;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Channels are disposed only on the disposing path; the flag makes a second call a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                if(disposing)
                {
                    foreach(var positionRow in PositionRows)
                    {
                        foreach(var channel in positionRow.Channels)
                        {
                            channel.Dispose();
                        }
                    }
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// The command updates the rows first, so each channel then refreshes against the updated
        /// row list and its row type.
        /// </summary>
        public void Refresh(List<ChannelSelection> channelSelections)
        {
            Command.RefreshPositionsRows(PositionRows, channelSelections);

            foreach(var positionRow in PositionRows)
            {
                foreach(var channelData in positionRow.Channels)
                {
                    channelData.Refresh(positionRow.PositionRowType);
                }
            }
        }

        /// <summary>
        /// Unlocks rows; with unlockImported false, rows marked as imported keep their lock, and
        /// with true every row is unlocked.
        /// </summary>
        public void ResetPositioning(bool unlockImported)
        {
            foreach(var positionRow in PositionRows.Where(x => unlockImported || !x.IsImportedPosition))
            {
                positionRow.PositionLocked = false;
            }
        }
    }
}
