using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// Serialized under this contract name, so renaming the class keeps existing XML readable but
    /// changing the Name breaks it.
    /// </summary>
    [DataContractAttribute(Name = "CycleDataRow")]
    public partial class CycleDataRow : IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// Initialize without adding anything
        /// </summary>
        public CycleDataRow()
        {
        }

        /// <summary>
        /// Creates a empty list with command and channelselection based on given CycleTemplate
        /// </summary>
        /// <param name="cycleTemplate"></param>
        /// <param name="channelSelections"></param>
        public CycleDataRow(CycleTemplate cycleTemplate, List<ChannelSelection> channelSelections)
        {
            // One entry per template command, in template order, so index i here matches
            // CommandList index i of the template.
            CommandCycleDataList = new List<CommandCycleData>();

            foreach (var command in cycleTemplate.CommandList)
            {
                AddCommand(command, channelSelections);
            }
            // Starts empty; instances are added later and are not derived from the template.
            CycleInstances = new List<CycleInstance>();
        }

        public List<CommandCycleData> CommandCycleDataList { get; set; }
        public List<CycleInstance> CycleInstances { get; set; }

        /// <summary>
        /// Returns a list with all commandcycleData for this Cycle, including the commands in inject command MC without pos controls
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<CommandCycleData> TotalCommandCycleDataList()
        {
            var returnList = new List<CommandCycleData>();
            foreach (var ccd in CommandCycleDataList)
            {
                returnList.Add(ccd);

                foreach (var child in ccd.ChildCommandCycleDataList)
                {
                    returnList.Add(child);
                }
            }

            // Read-only wrapper over a fresh list, so callers cannot alter CommandCycleDataList
            // through it.
            return returnList.AsReadOnly();
        }

        /// <summary>
        /// Add command at the end
        /// </summary>
        /// <param name="command"></param>
        /// <param name="channelSelections"></param>
        public void AddCommand(BaseCommand command, List<ChannelSelection> channelSelections)
        {
            // Appending only keeps the row aligned with the template if the template also appended
            // the command at its end.
            CommandCycleDataList.Add(new CommandCycleData(command, channelSelections));
        }

        /// <summary>
        /// Add command at given position
        /// </summary>
        /// <param name="command"></param>
        /// <param name="channelSelections"></param>
        /// <param name="position"></param>
        public void AddCommand(BaseCommand command, List<ChannelSelection> channelSelections, int position)
        {
            // Insert throws ArgumentOutOfRangeException when position is negative or greater than
            // Count.
            CommandCycleDataList.Insert(position, new CommandCycleData(command, channelSelections));
        }

        public void RemoveCommand(BaseCommand command)
        {
            // Only the first matching entry is removed; a missing command is ignored without
            // error.
            var data = CommandCycleDataList.FirstOrDefault(cycleData => cycleData.Command.Equals(command));
            if (data != null)
                CommandCycleDataList.Remove(data);
        }

        /// <summary>
        /// Move a position
        /// </summary>
        /// <param name="oldIndex"></param>
        /// <param name="newIndex"></param>
        /// <returns></returns>
        public bool MoveCommand(int oldIndex, int newIndex)
        {
            if (oldIndex < 0 || oldIndex > CommandCycleDataList.Count() - 1)
            {
                throw new ArgumentException("oldIndex out of bounds");
            }

            if (newIndex < 0 || newIndex > CommandCycleDataList.Count() - 1)
            {
                throw new ArgumentException("nexIndex out of bounds");
            }

            var command = CommandCycleDataList.ElementAt(oldIndex);
            // Remove drops the first equal element, so duplicate entries can make a different one
            // move.
            CommandCycleDataList.Remove(command);
            CommandCycleDataList.Insert(newIndex, command);

            return true;
        }
        
        /// <summary>
        /// Applies the same reset to every top-level entry; child entries are left to each
        /// CommandCycleData.
        /// </summary>
        public void ResetPositioning(bool unlockImported)
        {
            foreach (var command in CommandCycleDataList)
            {
                command.ResetPositioning(unlockImported);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The instances are dropped without being disposed, since a CycleInstance
                    // disposes its CycleDataRow and would recurse back here.
                    CycleInstances = null;
                    foreach (var commandCycleData in CommandCycleDataList)
                    {
                        commandCycleData.Dispose();
                    }

                    // After disposal the list is null, so any later member call on this row throws
                    // NullReferenceException.
                    CommandCycleDataList = null;
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Clears the commandsCycleData list, call this method before any CC action
        /// </summary>
        public void ClearCommandCycleDataList()
        {
            CommandCycleDataList.Clear();
        }

        /// <summary>
        /// Adds a Copy CommandCycleData to the CommandCycleDataList, used for copy paste
        /// </summary>
        /// <param name="copyCommandCycleData"></param>
        public void AddToCommandCycleDataList(CommandCycleData copyCommandCycleData)
        {
            CommandCycleDataList.Add(copyCommandCycleData);
        }
    }
}
