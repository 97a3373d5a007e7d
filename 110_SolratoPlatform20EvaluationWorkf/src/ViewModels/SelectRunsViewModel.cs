/*
 * Backs the run-selection step of a new evaluation by swapping one set of bound grid, pagination
 * and info panel view models between a folder browser and a search limited to runs. The folder
 * tree feeds the browser's folder path and id and the search's selected folder. Search callbacks
 * decide which side is shown, and selection changes or open requests from search are forwarded to
 * the run browse callback. The selection object is shared with both children, so the multi-folder
 * flag reaches both sides. Service mode changes are pushed into the children and re-raised for
 * binding.
 */
using System;
using System.Windows.Input;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Resources.Components.Pagination;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public sealed class SelectRunsViewModel : ValidationBase, ISearchCallback, IEvaluationSearchCallback
    {
        /// <summary>
        /// Shared selection state, also passed into both the browse and the search view models.
        /// </summary>
        private readonly CreateNewEvaluationSelection _selection;

        private readonly IServiceModeManager _serviceModeManager;

        private readonly IRunBrowseViewModelCallback _runBrowseViewModelCallback;
        private readonly IOpenItemCallback _openItemCallback;
        private readonly IFeatureManager _featureManager;

        private readonly RunBrowseViewModel _runBrowseViewModel;

        private InfoPanelViewModel _infoPanelViewModel;

        /// <summary>
        /// These fields hold whichever side's grid and pagination is currently shown. They are set
        /// only through their properties so the view is notified.
        /// </summary>
        private FolderItemsGridViewModel _folderItemsGridViewModel;
        private PaginationPanelViewModel _paginationViewModel;

        bool ISearchCallback.IsServiceMode => _serviceModeManager.IsServiceMode;

        private bool _disposed;
        private bool _isFailedSearch;

        public SearchViewModel SearchViewModel { get; private set; }
        public FolderTreeViewModel FolderTreeViewModel { get; private set; }
        private RunSearchItemsViewModel SearchItemsViewModel { get; set; }

        public InfoPanelViewModel InfoPanelViewModel
        {
            get => _infoPanelViewModel;
            private set
            {
                _infoPanelViewModel = value;
                RaisePropertyChanged(() => InfoPanelViewModel);
            }
        }

        public bool IsServiceMode => _serviceModeManager.IsServiceMode;

        /// <summary>
        /// A new command object is built on each read of this property.
        /// </summary>
        public ICommand ShowPredefinedMethodEditorCommand => new DelegateCommand(ShowPredefinedMethodEditor);

        public SelectRunsViewModel(
            CreateNewEvaluationSelection selection,
            AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo securityHandler,
            IServiceModeManager serviceModeManager,
            IRunBrowseViewModelCallback runBrowseViewModelCallback,
            IRefreshTreeCallback refreshTreeCallback,
            IOpenItemCallback openItemCallback,
            IFeatureManager featureManager,
            GxPItemsMode gxPItemsMode
        )
        {
            _selection = selection;
            _serviceModeManager = serviceModeManager;
            // This handler only re-raises IsServiceMode; the separate ServiceModeChanged handler
            // subscribed below pushes the mode into the children.
            _serviceModeManager.ServiceModeChanged += OnServiceModeChanged;
            _runBrowseViewModelCallback = runBrowseViewModelCallback;
            _openItemCallback = openItemCallback;
            _featureManager = featureManager;
            // Search is limited to runs; evaluations and both kinds of method are switched off.
            SearchViewModel = new SearchViewModel(assayManager, this, gxPItemsMode, securityHandler.User.HasGxPRole)
            {
                SearchRuns = true,
                SearchEvaluations = false,
                SearchMethods = false,
                SearchEvaluationMethods = false
            };

            var folderTreeService = new FolderTreeService(assayManager);
            FolderTreeViewModel = new FolderTreeViewModel(folderTreeService, refreshTreeCallback);
            // The browse view model gets the same FolderTreeViewModel instance, so both work from
            // one folder tree.
            _runBrowseViewModel = new RunBrowseViewModel(selection, assayManager, dialogService, progressService, securityHandler, runBrowseViewModelCallback, gxPItemsMode, FolderTreeViewModel);

            SearchItemsViewModel = new RunSearchItemsViewModel(selection, assayManager, dialogService, progressService, securityHandler, SearchViewModel, FolderTreeViewModel, this, runBrowseViewModelCallback);

            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderTreeViewModel.ReloadSelectedFolder += ReloadSelectedFolderEventHandler;
            serviceModeManager.ServiceModeChanged += ServiceModeChanged;
            // This must run last: ShowFolder reads both the browse and the search view models, so
            // they have to exist first, and it makes folder browsing the initial view.
            ShowFolder();
        }

        private void SelectedFolderChanged(object sender, EventArgs e)
        {
            UpdateSelectedFolder();
        }

        private void ReloadSelectedFolderEventHandler(object sender, EventArgs e)
        {
            _runBrowseViewModel?.FolderChangeReload(e);
        }

        private void ServiceModeChanged(object sender, EventArgs e)
        {
            _runBrowseViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.SearchViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
        }

        private void ShowPredefinedMethodEditor()
        {
            _openItemCallback.OpenPredefinedMethodEditor(_featureManager, "PredefinedEvaluationMethodsArchive");
        }

        void ISearchCallback.ShowSearchTab(bool value)
        {
            if (value)
            {
                ShowSearch();
            }
            else
            {
                ShowFolder();
            }
        }

        void ISearchCallback.RemoveSearchResults()
        {
            ShowFolder();
            // Clearing search falls back to the folder view and drops any no-results flag.
            IsFailedSearch = false;
        }

        void ISearchCallback.AddSearchResults()
        {
            // When no search is active the list is emptied and the count zeroed, yet the search
            // side is still shown.
            if (!SearchViewModel.IsSearchActive)
            {
                SearchItemsViewModel.FolderItems.Clear();
                SearchItemsViewModel.NumberOfItems = 0;
            }
            else
            {
                SearchItemsViewModel.Reload(false);
                // A reload that yields zero items, such as a query matching nothing, sets
                // IsFailedSearch; any hit clears it.
                IsFailedSearch = SearchItemsViewModel.NumberOfItems == 0;
            }

            ShowSearch();
        }

        void IEvaluationSearchCallback.SelectedItemChanged()
        {
            _runBrowseViewModelCallback.SelectedRunsChanged();
        }

        void IEvaluationSearchCallback.OpenItem()
        {
            _runBrowseViewModelCallback.OpenRequested();
        }

        /// <summary>
        /// Browse is deactivated before search is activated, then the three bound properties are
        /// pointed at the search side's instances. IsInSearchMode is raised last because it
        /// compares against the newly set grid.
        /// </summary>
        private void ShowSearch()
        {
            _runBrowseViewModel.IsActive = false;
            SearchItemsViewModel.IsActive = true;
            PaginationViewModel = SearchItemsViewModel.PaginationViewModel;
            FolderItemsGridViewModel = SearchItemsViewModel.FolderItemsGridViewModel;
            InfoPanelViewModel = SearchItemsViewModel.InfoPanelViewModel;
            RaisePropertyChanged(() => IsInSearchMode);
        }

        private void ShowFolder()
        {
            // Search results are discarded every time the folder view is shown, including at
            // construction and on RemoveSearchResults.
            SearchItemsViewModel.ResetSearchResultList();
            SearchItemsViewModel.IsActive = false;
            _runBrowseViewModel.IsActive = true;
            PaginationViewModel = _runBrowseViewModel.PaginationViewModel;
            FolderItemsGridViewModel = _runBrowseViewModel.FolderItemsGridViewModel;
            InfoPanelViewModel = _runBrowseViewModel.InfoPanelViewModel;
            // This is called after the swap so the browse side refreshes its current-folder
            // selection once it is active again.
            _runBrowseViewModel.UpdateSelectedItemsInCurrentfolder();
            RaisePropertyChanged(() => IsInSearchMode);
        }

        public FolderItemsGridViewModel FolderItemsGridViewModel
        {
            get => _folderItemsGridViewModel;
            private set
            {
                _folderItemsGridViewModel = value;
                RaisePropertyChanged(() => FolderItemsGridViewModel);
            }
        }

        public PaginationPanelViewModel PaginationViewModel
        {
            get => _paginationViewModel;
            private set
            {
                _paginationViewModel = value;
                RaisePropertyChanged(() => PaginationViewModel);
            }
        }

        public bool IsMultipleFolderRunSelection
        {
            get => _selection.IsMultipleFolderRunSelection;
            set
            {
                // The value is written straight into the shared selection. Switching it off clears
                // both the browse grid's current-folder selection and the search selection, so no
                // earlier selection stays on either side.
                _selection.IsMultipleFolderRunSelection = value;
                if (!value)
                {
                    _runBrowseViewModel.FolderItemsGridViewModel.ClearSelectedItemsInCurrentFolder();
                    SearchItemsViewModel.ClearSelection();
                }

                RaisePropertyChanged(() => IsMultipleFolderRunSelection);
            }
        }

        public bool IsFailedSearch
        {
            get => _isFailedSearch;
            set
            {
                // PropertyChanged is raised only on an actual change.
                if (_isFailedSearch == value)
                {
                    return;
                }

                _isFailedSearch = value;
                RaisePropertyChanged(() => IsFailedSearch);
            }
        }

        /// <summary>
        /// This is a reference comparison: it is true exactly while the bound grid is the search
        /// side's grid, as set by ShowSearch.
        /// </summary>
        public bool IsInSearchMode => FolderItemsGridViewModel == SearchItemsViewModel.FolderItemsGridViewModel;

        private void UpdateSelectedFolder()
        {
            var selectedFolderViewModel = FolderTreeViewModel.SelectedFolder;
            // With no selected folder the browse side gets an empty path and Guid.Empty as the id.
            _runBrowseViewModel.FolderPath = selectedFolderViewModel?.GetFolderPath ?? "";
            _runBrowseViewModel.SelectedFolderId = selectedFolderViewModel?.Id ?? Guid.Empty;
            if (SearchItemsViewModel.SearchViewModel != null)
            {
                SearchItemsViewModel.SearchViewModel.SelectedFolder = selectedFolderViewModel;
            }
        }

        private void OnServiceModeChanged(object sender, EventArgs eventArgs)
        {
            RaisePropertyChanged(() => IsServiceMode);
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls do nothing, including the base call.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Children are disposed and handlers detached so the folder tree and the service
                // mode manager, which hold the handlers, no longer reference this instance.
                _runBrowseViewModel.Dispose();
                SearchItemsViewModel.Dispose();

                FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
                _serviceModeManager.ServiceModeChanged -= ServiceModeChanged;
                FolderTreeViewModel.ReloadSelectedFolder -= ReloadSelectedFolderEventHandler;
                if (_serviceModeManager != null)
                {
                    _serviceModeManager.ServiceModeChanged -= OnServiceModeChanged;
                }
            }

            _disposed = true;

            // Base disposal runs on both the disposing and the non-disposing path, but only once.
            base.Dispose(disposing);
        }

        public void ClearSelectedSearchItems()
        {
            // Only the search side's selection is cleared; the browse grid is left as it is.
            SearchItemsViewModel.ClearSelection();
        }
    }
}
