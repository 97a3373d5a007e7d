/*
 * Hosts the epitope binning table on the dashboard and rebuilds it through a factory. Construction
 * first creates the marker assignment view model once, then builds a table and group chooser pair.
 * UpdateTable can later dispose the current table and replace both, raising change notifications
 * so bound views pick up the new instances. The remaining methods forward row, column, exclude and
 * marker changes to the current table, group chooser or marker assignment.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    public class DashboardTableViewModel:DashboardElementContentViewModelBase
    {
        private readonly EpitopeBinningTableViewModelFactory _tableViewModelFactory;
        /// <summary>
        /// Replaced on every UpdateTable. A reference taken earlier points to the table that was
        /// disposed there.
        /// </summary>
        private EpitopeBinningTableViewModel _table;
        private GroupChooserViewModel _groupChooser;
        private bool _disposed;
        private readonly IDialogService _dialogService;

        public bool IsTableSettingsExpanded { get; set; }
        public int SelectedTableSettingTab { get; set; }

        /// <summary>
        /// Maps the boolean onto the table's selection mode: true means toggle mode and false means
        /// normal multi-select. Any mode other than toggle reads back as false.
        /// </summary>
        public bool SelectionAsToggle
        {
            get => _table.SelectionMode == TableSelectionMode.SelectionAsToggle;
            set => _table.SelectionMode =
                value
                ? TableSelectionMode.SelectionAsToggle
                : TableSelectionMode.NormalMultiSelect;
        }

        public EpitopeBinningTableViewModel Table 
        { 
            get => _table; 
            private set
            {
                // Reference comparison skips the notification when the same instance is assigned
                // again.
                if (value == _table)
                    return;
                _table = value;
                RaisePropertyChanged(() => Table);
            }
        }

        public GroupChooserViewModel GroupChooser
        {
            get => _groupChooser;
            private set
            {
                if (value == _groupChooser)
                    return;
                _groupChooser = value;
                RaisePropertyChanged(() => GroupChooser);
            }
        }

        public MarkerAssignmentViewModel TableMarkerAssignmentViewModel { get; private set; }

        public DashboardTableViewModel(DashboardElementGuiStateModel guiState,
            EpitopeBinningTableViewModelFactory tableViewModelFactory,
            string evalItemName,
            IHelpManager help,
            IDialogService dialogService) :base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            _tableViewModelFactory = tableViewModelFactory;
            _dialogService = dialogService;
            CreateTable();
        }

        public void SuspendUpdates()
        {
            // Suspend and resume both act on whichever table is current at the time of the call.
            _table.SuspendTableUpdates();
        }

        public void ResumeUpdates()
        {
            _table.ResumeTableUpdates();
        }

        public void UpdateTable()
        {
            // The old table is disposed before the factory builds a new one. The null-conditional
            // covers the first call from CreateTable, when no table exists yet.
            _table?.Dispose();
            var tables = _tableViewModelFactory.CreateTableAndGroupChooser(_dialogService);
            // Assigned through the property setters, so each replacement raises its change
            // notification.
            Table = tables.Table;
            GroupChooser = tables.GroupChooser;
        }

        public void UpdateRows()
        {
            // The factory refreshes the rows of the existing table instead of building a new one.
            _tableViewModelFactory.UpdateRows(_table);
        }

        public void UpdateColumns()
        {
            GroupChooser.UpdateTargetRoots();
        }

        public void UpdateEpitopeBinningColumns()
        {
            Table.UpdateEpitopeBinningColumns();
        }

        public void UpdateExcludeStates()
        {
            TableMarkerAssignmentViewModel.UpdateExcludeStates();
        }

        /// <summary>
        /// The marker assignment is created only here, before the first table is built, so later
        /// UpdateTable calls keep the same instance.
        /// </summary>
        private void CreateTable()
        {
            TableMarkerAssignmentViewModel = _tableViewModelFactory.CreateMarkerAssignment();
            UpdateTable();
        }

        public void UpdateMarkerStates()
        {
            TableMarkerAssignmentViewModel.UpdateMarkerStates();
        }

        public void ExcludeDataUpdated()
        {
            TableMarkerAssignmentViewModel.ExcludeDataUpdated();
            Table.ExcludedDataVisibleChanged();
        }

        public void CurveMarkersUpdated()
        {
            TableMarkerAssignmentViewModel.CurveMarkersUpdated();
        }

        public void RecreateMarkersList()
        {
            TableMarkerAssignmentViewModel.RecreateMarkersList();
        }

        internal void ShowSubtractedCurvesColumn()
        {
            Table.ShowSubtractedCurvesColumn();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the table is disposed here. The base Dispose runs on every call, including
            // calls after this instance has already been disposed.
            if (!_disposed)
            {
                if (disposing)
                {
                    Table?.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
