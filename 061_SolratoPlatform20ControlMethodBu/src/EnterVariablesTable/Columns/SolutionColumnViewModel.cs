/*
 * Defines the solution column of the enter-variables table. For each row it creates either a plain
 * solution cell or one with a control-type selector, depending on whether the column may carry a
 * control. The row's GxP lockable and locked flags are packed into a LockState for the cell.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    internal class SolutionColumnViewModel : EnterVariablesColumnViewModel
    {
        private readonly BaseCommand _command;
        private readonly IControlsHandler _controlsHandler;
        private readonly bool _canHaveControl;

        public SolutionColumnViewModel(string name, BaseCommand command, IControlsHandler controlsHandler, bool canHaveControl)
        {
            _command = command;
            _controlsHandler = controlsHandler;
            _canHaveControl = canHaveControl;
            Name = name;

            // A "Control" second name is set only when cells will include the control selector;
            // otherwise SecondName is left untouched.
            if (_canHaveControl)
                SecondName = "Control";
        }

        public override string Name { get; }

        public override IDynamicDataGridCellViewModel CellViewModel(VariableTableRowViewModel row, bool isGxPLockable, bool isGxPLocked)
        {
            if (_canHaveControl)
                return new SolutionCellWithControlViewModel(_command, row, _controlsHandler,new Control.Common.LockState(isGxPLockable, isGxPLocked));
            else
                return new SolutionCellViewModel(_command, row, new Control.Common.LockState(isGxPLockable, isGxPLocked));
        }
    }
}
