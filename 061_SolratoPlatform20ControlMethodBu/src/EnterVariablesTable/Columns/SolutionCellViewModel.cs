/*
 * Editable cell for a command's solution name in the enter-variables table. On first read the
 * value comes from the row's injection solution and is then cached. When the row's channel is used
 * and the command's solution is not a variable, every read replaces the cache with the command's
 * fixed solution name. Writes go through SetViewModelStringProperty together with a callback that
 * updates the row's injection solution and one that checks the command's solution-name limits.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    /// <summary>
    /// Solution cell viewmodel, for solution column.
    /// </summary>
    internal class SolutionCellViewModel : TextCellViewModel
    {
        /// <summary>
        ///     The row viewmodel this cell belongs to.
        /// </summary>
        protected readonly VariableTableRowViewModel Row;

        private string _value;
        private readonly bool _isEditable;

        internal BaseCommand Command { get; }

        internal SolutionCellViewModel(BaseCommand command, VariableTableRowViewModel row, Control.Common.LockState lockingState)
        {
            // Captured once from IsSolutionVariable; IsEditable later combines it with the row's
            // current channel use.
            _isEditable = command.IsSolutionVariable;
            Command = command;
            Row = row;
            IsGxPMarkedForLocking = lockingState.IsLockable;
            IsGxPLocked = lockingState.IsLocked;
        }

         public override string Value
         {
            get
            {
                if (Row.IsChannelUsed && !Command.IsSolutionVariable)
                {
                    _value = Command.SolutionName;
                }

                // A null cache means the value is not loaded yet, so it is fetched from the row
                // once; an empty string counts as loaded and is kept.
                return _value ?? (_value = Row.Solution(Command, PositionRowType.Injection));
            }
            set => SetViewModelStringProperty(value, out _value, () => Value,
                v => Row.UpdateSolution(Command, PositionRowType.Injection, v),
                v => Command.SolutionNameValidationLimits().Validate(v), true, true);
        }

        public override bool IsEditable => _isEditable && Row.IsChannelUsed;

        public sealed override void Created()
        {
            // Assigning the current value back runs it through the setter, so the row update and
            // the validation apply to the initial value as soon as the cell is created.
            Value = Value;
        }


        public virtual void ContentRefreshed()
        {
            RaisePropertyChanged(() => Value);
            RaisePropertyChanged(() => IsEditable);
        }

        public virtual void ContentUpdated()
        {
            // A static row helper computes the new content from channel use, the solution-variable
            // flag and the fixed name. That content is assigned through the setter, so the row and
            // the validation see it too.
            Value = VariableTableRowViewModel.CheckChannelUseChangeAndUpdateSolutionContent(Row.IsChannelUsed, Command.IsSolutionVariable, Command.SolutionName);
            RaisePropertyChanged(() => IsEditable);
        }

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();
    }
}
