/*
 * Grid cell for the row-selection check box. Value reads and writes the row's Selected flag. The
 * cell registers with the shared ConnectedProperties, so it raises Value changed whenever any
 * shared selection update fires. Lock state comes from the row; the cell ignores paste, cannot
 * take focus, never reports errors and copies its bool value.
 */
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    class RowSelectionDataGidCellViewModel : PropertyChangedNotifier, IDynamicDataGridCellViewModel
    {
        private readonly ReportToolSettingTableRowViewModel _row;
        private readonly ConnectedProperties _parentSelection;

        public RowSelectionDataGidCellViewModel(ReportToolSettingTableRowViewModel row, ConnectedProperties parentSelection)
        {
            _row = row;
            _parentSelection = parentSelection;
            _parentSelection.RegisterUpdateAction(() => RaisePropertyChanged(() => Value));
        }

        public bool Value
        {
            get { return _row.Selected; }
            set
            {
                _row.Selected = value;
                _parentSelection.TriggerUpdate();
            }
        }

        /// <summary>
        /// Each cell gets its own automation id when it is constructed.
        /// </summary>
        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        public bool IsLockable => _row.IsLockable;

        public bool IsLocked => _row.IsLocked;

        public object CopyToClipboardValue => Value;

        public bool AcceptsClipboardPaste => false;

        public bool IsFocusable => false;

        public bool HasErrors => false;

        public void ClipboardPaste(string value)
        {
        }

        public void Created()
        {
        }
    }
}
