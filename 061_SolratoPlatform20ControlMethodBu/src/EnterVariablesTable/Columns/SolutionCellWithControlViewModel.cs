/*
 * Extends the solution cell with a control-type selector. The selected control type is looked up
 * from the row's injection solution through the controls handler. That lookup is repeated whenever
 * the value is set or the content is updated or refreshed, and the selector child is kept in step.
 * In GxP published mode, the selector's lock flags also follow whether the solution belongs to a
 * locked step. A choice made in the selector comes back through ControlTypeSelected, which records
 * it in the handler and reruns positioning for the row.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    /// <summary>
    /// Solution cell viewmodel that also handles control types, for solution column.
    /// </summary>
    internal class SolutionCellWithControlViewModel : SolutionCellViewModel, IControlTypeSelectionCallback
    {
        private readonly IControlsHandler _controlsHandler;

        private MethodRunInjectionControlType _selectedControlType;

        public MethodRunInjectionControlType SelectedControlType
        {
            get => _selectedControlType;
            set
            {
                if (_selectedControlType == value)
                    return;

                _selectedControlType = value;
                RaisePropertyChanged(() => SelectedControlType);
            }
        }

        public ControlSelectorViewModel ControlTypeSelectorViewModel { get;}

        internal SolutionCellWithControlViewModel(BaseCommand command, VariableTableRowViewModel row, IControlsHandler controlsHandler, Control.Common.LockState lockingState)
            : base(command, row, lockingState)
        {
            _controlsHandler = controlsHandler;
            // The type is computed before the selector is created so that the selector starts with
            // it.
            _selectedControlType = _controlsHandler.ControlTypeFor(row.Solution(command, PositionRowType.Injection));
            ControlTypeSelectorViewModel = new ControlSelectorViewModel(this, _selectedControlType,lockingState);
        }

        public override void ContentUpdated()
        {
            base.ContentUpdated();
            // Looks up the type from the refreshed Value. The field is set directly and the change
            // is raised explicitly, so listeners are notified even when the type is unchanged.
            _selectedControlType = _controlsHandler.ControlTypeFor(Value);
            RaisePropertyChanged(()=>SelectedControlType);
            ControlTypeSelectorViewModel.Update(_selectedControlType);
        }

        public override bool IsGxPMarkedForLocking
        {
            get => base.IsGxPMarkedForLocking;
            set
            {
                base.IsGxPMarkedForLocking = value;
                // The base constructor sets IsGxPMarkedForLocking before the selector is assigned,
                // so this override first runs while the selector is still null.
                if (ControlTypeSelectorViewModel != null)
                    ControlTypeSelectorViewModel.IsGxPMarkedForLocking = value;
            }
        }

        public sealed override string Value
        {
            get => base.Value;
            set
            {
                base.Value = value;
                SelectedControlType = _controlsHandler.ControlTypeFor(Row.Solution(Command, PositionRowType.Injection));
                if (ControlTypeSelectorViewModel != null)
                {
                    ControlTypeSelectorViewModel.SelectedControlType = SelectedControlType;

                    // The selector's lock flags are recomputed only when the cell itself is not
                    // locked and the handler reports published mode; otherwise they stay as they
                    // were.
                    if (!IsGxPLocked && _controlsHandler.IsGxpPublishedMode())
                    {
                        var isLockedByGxP = _controlsHandler.IsSolutionInLockedStep(value);
                        ControlTypeSelectorViewModel.IsGxPLocked = isLockedByGxP;
                        ControlTypeSelectorViewModel.IsGxPMarkedForLocking = isLockedByGxP;
                    }
                }

                // Runs after the value and type updates, so the select command's can-execute state
                // reflects the new value (SelectionAllowed needs a non-empty value).
                ControlTypeSelectorViewModel?.SelectControlTypeCommandRaiseCanExecuteChanged();
            }
        }

        public override void ContentRefreshed()
        {
            base.ContentRefreshed();
            SelectedControlType = _controlsHandler.ControlTypeFor(Row.Solution(Command, PositionRowType.Injection));
            ControlTypeSelectorViewModel.Update(_selectedControlType);
        }

        public void ControlTypeSelected(SelectControlTypeViewModel caller, MethodRunInjectionControlType type)
        {
            // A blank or whitespace-only solution is always recorded as None, whatever type was
            // picked. Positioning for the row is then rerun with false.
            _controlsHandler.ChangeControl(Row.Solution(Command, PositionRowType.Injection), string.IsNullOrWhiteSpace(Row.Solution(Command, PositionRowType.Injection)) ? MethodRunInjectionControlType.None : type);
            Row.RunPositioning(false);
        }

        public bool SelectionAllowed(SelectControlTypeViewModel caller)
        {
            // Requires a used channel and a non-empty value; a whitespace-only value passes here
            // but is turned into None in ControlTypeSelected.
            return Row.IsChannelUsed && !string.IsNullOrEmpty(Value);
        }
    }

}
