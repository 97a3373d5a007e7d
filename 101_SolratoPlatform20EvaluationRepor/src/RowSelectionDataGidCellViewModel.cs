/*
 * Grid cell that shows and edits a row's selected flag as its Value. Reads and writes go through
 * the row view model, which stores the flag in the table. After writing, the shared
 * ConnectedProperties is triggered. The cell cannot take focus or accept a paste, and it copies
 * its bool value to the clipboard.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    internal class RowSelectionDataGidCellViewModel : PropertyChangedNotifier, IDynamicDataGridCellViewModel
    {
        private readonly ReportToolSettingTableRowViewModel _row;
        private readonly ConnectedProperties _parentSelection;
        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        public RowSelectionDataGidCellViewModel(ReportToolSettingTableRowViewModel row, ConnectedProperties parentSelection)
        {
            _row = row;
            _parentSelection = parentSelection;

            // Every update on the shared group re-raises Value, keeping the checkbox in step with
            // selection changes made elsewhere.
            parentSelection.RegisterUpdateAction(() =>
            {
                RaisePropertyChanged(() => Value);
            });
        }

        public bool Value
        {
            get { return _row.Selected; }
            set { _row.Selected = value; _parentSelection.TriggerUpdate(); }
        }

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
