/*
 * Drives the paged, sortable prediction-models list. Each load asks the data manager for one page,
 * using a skip count, the page size, the sort column and the direction. It then rebuilds every row
 * view model, restores the previous selection by id, and updates the pagination totals and the
 * sort arrow. Refresh replaces the pagination panel and loads from the first page, while page and
 * sort changes reload with the current page kept. Selection changes, add clicks and row events go
 * to the callback, and import selects the imported model after a refresh.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Common.Resources.Components.Pagination;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.PredictionModelsEditor.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    
    
    public sealed class PredictionModelsTableViewModel : PropertyChangedNotifier, IPredictionModelsTableRowViewModelCallback, IDisposable
    {
        
        /// <summary>
        /// The header texts are static and come from the column-type display names, so every
        /// instance shows the same headers.
        /// </summary>
        public static string VersionCreatedHeader => PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.ModifiedDate);

        
        public static string NameHeader => PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.Name);

        
        public static string ModifiedByHeader => PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.ModifiedBy);

        
        public static string ApplicationTypeHeader => PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.Type);

        
        public static string ModelCreatedHeader => PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.CreatedDate);

        
        public static string CreatedByHeader => PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.CreatedBy);

        
        public static string VersionHeader => PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.Version);

        
        public static string ActionHeader => PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.Action);

        private readonly IMachineLearningForPredictionModelsEditorDataManager _dataManager;
        private readonly IDialogService _dialogService;
        private readonly IProgressService _progressService;
        private readonly IServiceModeManager _serviceModeManager;
        private readonly IPredictionModelsTableViewModelCallback _callback;
        private readonly ExportImportPredictionModelHandler _exportImportHandler;
        private IReadOnlyList<PredictionModelsTableRowViewModel> _rows;
        /// <summary>
        /// This flag is true only while Rows is being replaced in UpdatePageSelection.
        /// </summary>
        private bool _ignoreSelectedRowChanges;
        private PredictionModelsTableRowViewModel _selectedRow;
        private bool _showMore;
        private PaginationPanelViewModel _paginationPanelViewModel;
        private readonly PredictionModelsCustomSorter _customSorter;
        private bool _isDisposed;

        public IReadOnlyList<PredictionModelsTableRowViewModel> Rows
        {
            get { return _rows; }
            private set
            {
                if (value == _rows)
                {
                    return;
                }
                _rows = value;
                RaisePropertyChanged(() => Rows);
            }
        }

        public PredictionModelsTableRowViewModel SelectedRow
        {
            get
            {
                return _selectedRow;
            }
            set
            {
                // While rows are rebuilt, assignments are dropped, so the callback does not fire
                // for them. Rows are compared by reference, so a rebuilt row for the same model is
                // a different value and does raise the callback.
                if (_ignoreSelectedRowChanges || value == _selectedRow)
                {
                    return;
                }
                _selectedRow = value;
                _callback.SelectedPredictionModelChanged();
                RaisePropertyChanged(() => SelectedRow);
            }
        }

        public bool ShowMore
        {
            get { return _showMore; }
            set
            {
                if (object.Equals(value, _showMore))
                {
                    return;
                }
                _showMore = value;
                RaisePropertyChanged(() => ShowMore);
            }
        }

        public ICommand AddPredictionModelCommand { get; }

        public ICommand ImportCommand { get; }

        public ICommand RefreshCommand { get; }

        public PaginationPanelViewModel PaginationPanelViewModel
        {
            get
            {
                return _paginationPanelViewModel;
            }
            set
            {
                if(_paginationPanelViewModel == value) {
                    return;
                }
                _paginationPanelViewModel = value;
                RaisePropertyChanged(() => PaginationPanelViewModel);
            }
        }

        public ICustomSorter CustomSorter => _customSorter;

        public ICommand RenameSelectedCommand { get; }

        public PredictionModelsTableViewModel(
            IMachineLearningForPredictionModelsEditorDataManager dataManager,
            IDialogService dialogService,
            IProgressService progressService,
            IServiceModeManager serviceModeManager,
            IPredictionModelsTableViewModelCallback callback)
        {
            _dataManager = dataManager;
            _dialogService = dialogService;
            _progressService = progressService;
            _serviceModeManager = serviceModeManager;
            _callback = callback;
            _exportImportHandler = new ExportImportPredictionModelHandler(dataManager, dialogService, progressService);
            AddPredictionModelCommand = new DelegateCommand(() =>
            {
                _callback.AddPredictionModelClicked();
            });
            ImportCommand = new DelegateCommand(Import);
            RefreshCommand = new DelegateCommand(Refresh);
            RenameSelectedCommand = new DelegateCommand(RenameSelected);
            
            // The list is first sorted by modification date, newest first.
            _customSorter = new PredictionModelsCustomSorter(
                PredictionModelsColumnType.ModifiedDate,
                ListSortDirection.Descending);
            // A sort change reloads the data and tries to keep the current page. The handler is
            // removed in Dispose.
            _customSorter.SortOrderChangedInternal += CustomSorterOnSortOrderChangedInternal;
        }

        private void CustomSorterOnSortOrderChangedInternal(object sender, EventArgs e)
        {
            Platform20.Common.Services.BusyMouseCursor.Show();
            UpdatePageSelection(true);
        }

        private void PageSelectionChanged(object sender, EventArgs e)
        {
            Common.Services.BusyMouseCursor.Show();
            UpdatePageSelection(true);
        }

        private void UpdatePageSelection(bool tryKeepCurrentPageSelection)
        {
            // PaginationPanelViewModel must already exist here. Refresh creates it, so the first
            // load has to go through Refresh.
            var skipNumber = CalculateItemSkipCount(tryKeepCurrentPageSelection, PaginationPanelViewModel.ShownPage, PaginationPanelViewModel.PageSize);
            var showNumber = PaginationPanelViewModel.PageSize;
            var data = _dataManager.GetPagedPredictionModels(
                skipNumber,
                showNumber,
                _customSorter.SortColumnType.GetValueOrDefault(),
                _customSorter.SortDirection == ListSortDirection.Ascending);

            _ignoreSelectedRowChanges = true;
            try
            {
                // The index i counts from 0 within the returned page, not across all models.
                Rows = data.Rows.Select((m, i) 
                    => new PredictionModelsTableRowViewModel(_dataManager, m, _serviceModeManager.IsServiceMode, _dialogService, _progressService, i, this)).ToList();
            }
            finally
            {
                // The flag is reset in finally, so a failure while building the rows does not
                // leave selection permanently blocked.
                _ignoreSelectedRowChanges = false;
            }
            
            // _selectedRow still holds the old row, so its id finds the matching new row. If that
            // model is not on the page, the selection becomes null and the callback reports it. If
            // nothing was selected, nothing matches and nothing fires.
            SelectedRow = Rows.FirstOrDefault(r => r.Model.Id == SelectedRow?.Model.Id);
            // Totals are set after the rows are loaded, passing along whether the current page
            // should be kept.
            PaginationPanelViewModel.SetTotalNumberOfItems(data.TotalCount, tryKeepCurrentPageSelection);
            _customSorter.RefreshHeaderArrow();
        }

        
        /// <summary>
        /// For example, page 3 with 20 items per page skips 40. Page 0 or a negative page skips 0,
        /// and so does keepPage false.
        /// </summary>
        public static int CalculateItemSkipCount(bool keepPage, int shownPage, int pageSize)
        {
            var skipNumber = 0;
            if (keepPage)
            {
                skipNumber = shownPage < 1 ? 0 : (shownPage - 1) * pageSize;
            }
            return skipNumber;
        }

        private async void Import()
        {
            // A returned Guid.Empty ends the import flow without reloading the list.
            var id = await _exportImportHandler.Import();
            if (id == Guid.Empty)
            {
                return;
            }
            // Refresh loads the first page, so the imported model is selected only if the current
            // sort places it there.
            Refresh();
            SelectedRow = Rows.FirstOrDefault(r => r.Model.Id == id);
        }

        public void Refresh()
        {
            Common.Services.BusyMouseCursor.Show();
            if(PaginationPanelViewModel != null) {
                // The old panel is unsubscribed before it is disposed, so it can no longer trigger
                // reloads once it is replaced.
                PaginationPanelViewModel.PageSelectionChanged -= PageSelectionChanged;
                PaginationPanelViewModel.Dispose();
            }

            // With tryKeepCurrentPageSelection false, the skip count is 0, so the first page is
            // loaded.
            PaginationPanelViewModel = new PaginationPanelViewModel(0);
            UpdatePageSelection(false);
            // The handler is attached only after the initial load has set the totals. Any
            // page-change notification raised during that load therefore does not start a second
            // load.
            PaginationPanelViewModel.PageSelectionChanged += PageSelectionChanged;
        }

        public void RenameSelected()
        {
            // Without a selected row this does nothing.
            SelectedRow?.Rename();
        }

        /// <summary>
        /// Row events pass straight to the editor, which reloads the list.
        /// </summary>
        void IPredictionModelsTableRowViewModelCallback.PredictionModelRemoved()
        {
            _callback.PredictionModelRemoved();
        }

        void IPredictionModelsTableRowViewModelCallback.PredictionModelReadOnlyChanged()
        {
            _callback.PredictionModelReadOnlyChanged();
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            // The pagination panel is disposed and cleared, and the sort handler is removed. The
            // _isDisposed guard turns any later call into a no-op.
            _paginationPanelViewModel?.Dispose();
            _paginationPanelViewModel = null;

            _customSorter.SortOrderChangedInternal -= CustomSorterOnSortOrderChangedInternal;

            _isDisposed = true;
        }
    }
}
