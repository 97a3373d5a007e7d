/*
 * Edits the purpose of one step in one run as a selectable grid cell. Reading the selection wraps
 * the model's current purpose in a new option. Writing stores the chosen purpose in the model,
 * then reports the run and step to the change callback. That callback can route the report back
 * through StepChanged, where a cell raises a change notification only if both the step and the run
 * match its own.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class StepPurposeCellViewModel : PropertyChangedNotifier, IVariableEditorCellViewModel, IDynamicDataGridCellViewModel
    {
        private readonly StepPurposeCellModel _model;
        private readonly IStepChangedCellback _changeCallback;

        /// <summary>
        /// Shows the display name of the current selection; any text assigned here is discarded.
        /// </summary>
        public string Value
        {
            get => SelectedStepPurpose.ToString();
            set { }
        }

        public void Created()
        {
        }

        public object CopyToClipboardValue => SelectedStepPurpose.ToString();
        public bool AcceptsClipboardPaste => true;
        public bool IsNumeric => false;
        public bool IsFocusable => true;

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();
        public bool HasErrors => false;

        internal StepPurposeCellViewModel(StepPurposeCellModel model, IStepChangedCellback changeCallback)
        {
            _model = model;
            _changeCallback = changeCallback;
        }

        /// <summary>
        /// Builds a new list of new options on every read; the selected option still matches an
        /// entry because options compare by purpose value.
        /// </summary>
        public IReadOnlyCollection<StepPurposeOptionViewModel> StepPurposeChoices => _model.AvailableStepPurposes.Select(s => new StepPurposeOptionViewModel(s)).ToList();

        public StepPurposeOptionViewModel SelectedStepPurpose
        {
            get => new StepPurposeOptionViewModel(_model.StepPurpose);
            set
            {
                // The model is updated before the callback fires, so any cell refreshed through
                // the callback reads the new purpose.
                _model.StepPurpose = value.StepPurposeDataModelType;
                _changeCallback.StepChanged(_model.RunId, _model.Step);
            }
        }

        public void ClipboardPaste(string value)
        {
        }

        public void StepChanged(Guid run, Evaluation.EvaluationManagement.DataModels.IStepDataModel step)
        {
            if (Equals(_model.Step, step) && Equals(_model.RunId, run))
            {
                RaisePropertyChanged(() => SelectedStepPurpose);
            }
        }
    }
}
