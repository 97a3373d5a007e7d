/*
 * A composite cell that shows a solution name together with that solution's control type. The text
 * comes from an inner cell, while the control type is stored in ControlTypeModel, keyed by run and
 * solution text. Changing the solution text therefore changes which control type is shown. Control
 * changes are reported through IControlTypeChangeCallback, and this cell refreshes only when
 * ControlChanged is called with its own run and solution.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class SolutionWithControlCellViewModel : PropertyChangedNotifier, IVariableEditorCellViewModel, IDynamicDataGridCellViewModel
    {
        private readonly bool _isGxPLocked;
        private readonly ControlTypeModel _controlTypeModel;
        private readonly Guid _run;
        private readonly IControlTypeChangeCallback _controlChangedCallback;

        public object CopyToClipboardValue => Value;

        public bool AcceptsClipboardPaste => true;

        public VariableTableCellViewModel SolutionCellViewModel { get; }

        /// <summary>
        /// Writes through this property are discarded; pasting goes through ClipboardPaste, which
        /// writes into the inner solution cell.
        /// </summary>
        public string Value
        {
            get => SolutionCellViewModel.Value;
            set {}
        }

        public void Created()
        {
        }

        public bool IsNumeric => false;

        public bool IsFocusable => true;

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        /// <summary>
        /// The control type is locked when the solution cell itself was locked, or when the model
        /// reports a lock for this run and solution.
        /// </summary>
        public bool IsControlTypeGxPLocked => _isGxPLocked || _controlTypeModel.IsGxPLocked(_run, Value);

        public ControlDataModelType SelectedControlType
        {
            get => _controlTypeModel.ControlForSolution(_run, Value);
            set
            {
                // SetControl returns whether anything changed, and the callback fires only in that
                // case; this setter raises no property change itself.
                if (_controlTypeModel.SetControl(_run, Value, value))
                {
                    _controlChangedCallback.ControlChanged(_run, Value);
                }
            }
        }

        public DelegateCommand SelectControlTypeCommand { get; }
        public SelectControlTypeViewModel SelectControlTypeViewModel { get; }

        public SolutionWithControlCellViewModel(VariableTableCellViewModel solutionCellViewModel, bool isGxPLocked, ControlTypeModel controlTypeModel, Guid run, IControlTypeChangeCallback controlChangedCallback)
        {
            SolutionCellViewModel = solutionCellViewModel;
            _isGxPLocked = isGxPLocked;
            _controlTypeModel = controlTypeModel;
            _run = run;
            _controlChangedCallback = controlChangedCallback;
            SelectControlTypeViewModel = new SelectControlTypeViewModel(this);
            // The popup can only be opened while the control type is not locked; CanExecute is
            // re-checked when ControlChanged runs.
            SelectControlTypeCommand = new DelegateCommand(OpenSelectControlTypeSelection, CanChangeControlType);
        }

        private bool CanChangeControlType()
        {
            return !IsControlTypeGxPLocked;
        }

        private void OpenSelectControlTypeSelection()
        {
            SelectControlTypeViewModel.IsOpen = true;
        }

        /// <summary>
        /// The control type is read before and after the paste because the new solution text can
        /// point to a different stored control type. For example, pasting text for a solution
        /// stored as PositiveControl over one with None raises the change.
        /// </summary>
        public void ClipboardPaste(string value)
        {
            var old = SelectedControlType;
            // If the inner cell is a GxPLockedCellViewModel, this write is discarded and no change
            // follows.
            SolutionCellViewModel.Value = value;
            var @new = SelectedControlType;
            if (!Equals(old, @new))
            {
                RaisePropertyChanged(() => SelectedControlType);
            }
        }

        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// The column sends every change to all of its cells, so each cell ignores changes for
        /// another run or another solution.
        /// </summary>
        public void ControlChanged(Guid run, string solution)
        {
            if (!Equals(run, _run) || !Equals(solution, Value))
            {
                return;
            }

            RaisePropertyChanged(() => SelectedControlType);
            RaisePropertyChanged(() => IsControlTypeGxPLocked);
            SelectControlTypeCommand.RaiseCanExecuteChanged();
        }

        public bool HasErrors => false;
    }
}
