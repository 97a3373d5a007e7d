/*
 * An editable cell for a row's analysis step name, stored through StepNameCellModel. Setting the
 * value writes to the model and then reports to the column callback, which passes StepChanged on
 * to every cell it tracks. Each cell that matches the step and run raises its Value change, so the
 * edit and any rows sharing the same step and run all refresh.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class StepNameCellViewModel : PropertyChangedNotifier, IVariableEditorCellViewModel, IDynamicDataGridCellViewModel
    {
        private readonly StepNameCellModel _model;
        private readonly IStepChangedCellback _changeCallback;

        public string Value
        {
            get => _model.StepName;
            set
            {
                // The write happens before the callback so that cells refreshing in response read
                // the new name.
                _model.StepName = value;
                // No property change is raised here; this cell refreshes when the callback passes
                // the change back to its StepChanged.
                _changeCallback.StepChanged(_model.RunId, _model.Step);
            }
        }

        public void Created()
        {
        }

        public object CopyToClipboardValue => Value;

        public bool AcceptsClipboardPaste => true;

        public bool IsNumeric => false;
        public bool IsFocusable => true;

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        public bool HasErrors => false;

        internal StepNameCellViewModel(StepNameCellModel model, IStepChangedCellback changeCallback)
        {
            _model = model;
            _changeCallback = changeCallback;
        }

        public void ClipboardPaste(string value)
        {
        }

        public void StepChanged(Guid run, IStepDataModel step)
        {
            // A cell refreshes only when both the step and the run match; the same step in another
            // run is left alone.
            if (Equals(_model.Step, step) && Equals(_model.RunId, run))
            {
                RaisePropertyChanged(() => Value);
            }
        }
    }
}
