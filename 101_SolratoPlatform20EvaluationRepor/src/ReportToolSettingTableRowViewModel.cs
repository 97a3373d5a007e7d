/*
 * Wraps one row of a report table. Acceptance state and selection are read from and written to the
 * table by row index, and the lock flags are fixed at construction. Writing Selected triggers the
 * shared ConnectedProperties, whose registered actions raise change notifications in every
 * connected view.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportToolSettingTableRowViewModel : PropertyChangedNotifier
    {
        private readonly ReportToolTable _table;
        private readonly ConnectedProperties _parentSelection;

        public int RowIndex { get; }
        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public AcceptanceState AcceptanceState => _table.AcceptanceState(RowIndex);

        public bool Selected
        {
            get => _table.IsRowSelected(RowIndex);
            set
            {
                _table.SelecteRow(RowIndex, value);
                _parentSelection.TriggerUpdate();
            }
        }

        public ReportToolSettingTableRowViewModel(
            ReportToolTable table, int rowIndex, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            _table = table;
            RowIndex = rowIndex;
            IsLockable = isLockable;
            IsLocked = isLocked;
            _parentSelection = parentSelection;
            // Each TriggerUpdate on the shared group re-raises Selected here, so this row
            // refreshes when selection changes through any connected view, including its own
            // Selected setter.
            parentSelection.RegisterUpdateAction(() =>
            {
                RaisePropertyChanged(() => Selected);
            });
        }
    }
}
