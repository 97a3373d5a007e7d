/*
 * Produces the cell for one command column in the cycle run list. It finds the row's command cycle
 * data whose command name equals the column's group name and passes it to a supplied factory. When
 * a child index is set, it first redirects to that child command of the match. If the column is
 * limited to first-channel rows and the row is not one, or if no command matches, it returns the
 * shared empty cell.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// Cycle run list column view for run command cycle data.
    /// </summary>
    public class CommandColumnViewModel : CycleRunListColumnViewModel
    {
        /// <summary>
        /// When true, only rows marked as a cycle's first channel get a value; every other channel
        /// row shows the empty cell.
        /// </summary>
        private readonly bool _firstChannelOnly;
        private readonly Func<CommandCycleData, CycleRowViewModel, IDynamicDataGridCellViewModel> _cellCreator;
        /// <summary>
        /// When set, this is a position in the matched command's ChildCommands, and the cell shows
        /// that child's data instead of the parent's.
        /// </summary>
        private readonly int? _childCommandCycleIndex;

        public CommandColumnViewModel(string heading, string columnKey, string command, bool firstChannelOnly, int? childCommandCycleIndex, 
            Func<CommandCycleData, CycleRowViewModel, IDynamicDataGridCellViewModel> cellCreator)
            : base(heading, command, columnKey)
        {
            _firstChannelOnly = firstChannelOnly;
            _cellCreator = cellCreator;
            _childCommandCycleIndex = childCommandCycleIndex;
        }

        public override IDynamicDataGridCellViewModel ValueFor(CycleRowViewModel rowViewModel)
        {
            if (_firstChannelOnly && !rowViewModel.FirstChannel)
                return EmptyCell;

            // Matching is by command name within the row's own command list, and the first match
            // wins, so a later entry with the same name is ignored.
            var command = rowViewModel.CycleInstance.CycleDataRow.CommandCycleDataList.FirstOrDefault(c => c.Command.Name == GroupName);

            if (command == null)
                return EmptyCell;

            if (!_childCommandCycleIndex.HasValue)
                return _cellCreator(command, rowViewModel);

            // The child is matched by unique id across TotalCommandCycleDataList rather than by
            // name in the list searched above.
            command = rowViewModel.CycleInstance.CycleDataRow.TotalCommandCycleDataList().FirstOrDefault(c => c.Command.UniqueId == command.Command.ChildCommands[_childCommandCycleIndex.Value].UniqueId);

            if (command == null)
                return EmptyCell;

            return _cellCreator(command, rowViewModel);
        }
    }
}
