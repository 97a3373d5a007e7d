/*
 * Drives the run-selection step. Runs are shown either by folder, through a RunBrowseViewModel
 * tied to a FolderTreeViewModel, or as search results, through a RunSearchItemsViewModel.
 * Whichever of the two is active is exposed through this class's PaginationViewModel,
 * FolderItemsGridViewModel and InfoPanelViewModel, and both are given the shared
 * CreateNewEvaluationSelection. SearchViewModel reports back through ISearchCallback, which
 * switches between the two modes, and selection or open events from search are forwarded to the
 * IRunBrowseViewModelCallback. Service mode changes are pushed into the children, and Dispose
 * detaches the event handlers and disposes the children.
 */
using System;
using System.Windows.Input;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Common.Resources.Components.Pagination;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public sealed class SelectRunsViewModel : ValidationBase, ISearchCallback, IEvaluationSearchCallback
    {
        private readonly CreateNewEvaluationSelection _selection;
        private readonly IServiceModeManager _serviceModeManager;
        private readonly IRunBrowseViewModelCallback _runBrowseViewModelCallback;
        private readonly ILoadPredefinedMethodsArchiveInServiceModeCallback _loadPredefinedMethodsArchiveInServiceModeCallback;
        /// <summary>
        /// Not readonly, so that Dispose can release it and set it to null.
        /// </summary>
        private FolderTreeService _folderTreeService;
        private readonly RunBrowseViewModel _runBrowseViewModel;

        bool ISearchCallback.IsServiceMode => _serviceModeManager.IsServiceMode;

        public SearchViewModel SearchViewModel { get; }

        public FolderTreeViewModel FolderTreeViewModel { get; }

        private RunSearchItemsViewModel SearchItemsViewModel { get; }

        private InfoPanelViewModel _infoPanelViewModel;
        public InfoPanelViewModel InfoPanelViewModel
        {
            get => _infoPanelViewModel;
            private set
            {
                _infoPanelViewModel = value;
                RaisePropertyChanged(() => InfoPanelViewModel);
            }
        }

        /// <summary>
        /// Read live from the manager; OnServiceModeChanged raises its change notification.
        /// </summary>
        public bool IsServiceMode => _serviceModeManager.IsServiceMode;

        private bool _disposed = false;

        public ICommand LoadPredefinedMethodsArchiveCommand
        {
            get
            {
                return new DelegateCommand(LoadPredefinedMethodsArchive);
            }
        }

        public SelectRunsViewModel(CreateNewEvaluationSelection selection,
            AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo session,
            IServiceModeManager serviceModeManager,
            IRunBrowseViewModelCallback runBrowseViewModelCallback,
            IRefreshTreeCallback refreshTreeCallback,
            GxPItemsMode gxPItemsMode,
            ILoadPredefinedMethodsArchiveInServiceModeCallback loadPredefinedMethodsArchiveInServiceModeCallback)
        {
            _selection = selection;
            _serviceModeManager = serviceModeManager;
            // Two handlers are attached to ServiceModeChanged. This one only raises IsServiceMode,
            // and the one at the end of the constructor pushes the mode into the child view
            // models; Dispose removes both.
            _serviceModeManager.ServiceModeChanged += OnServiceModeChanged;

            _runBrowseViewModelCallback = runBrowseViewModelCallback;

            _loadPredefinedMethodsArchiveInServiceModeCallback = loadPredefinedMethodsArchiveInServiceModeCallback;

            // Restricts the search to runs, with evaluations, methods and evaluation methods
            // switched off.
            SearchViewModel = new SearchViewModel(assayManager,
                this,
                gxPItemsMode,
                session.User.HasGxPRole)
            {SearchRuns = true, SearchEvaluations = false, SearchMethods = false, SearchEvaluationMethods = false};

            _folderTreeService = new FolderTreeService(assayManager);

            FolderTreeViewModel = new FolderTreeViewModel(_folderTreeService, refreshTreeCallback);

            _runBrowseViewModel = new RunBrowseViewModel(selection,
                assayManager,
                dialogService,
                progressService,
                session,
                runBrowseViewModelCallback,
                gxPItemsMode,
                FolderTreeViewModel);

            // Passes this as the IEvaluationSearchCallback, so selection and open events from
            // search results arrive at the explicit implementations below.
            SearchItemsViewModel = new RunSearchItemsViewModel(selection,
                assayManager,
                dialogService,
                progressService,
                session,
                SearchViewModel,
                FolderTreeViewModel,
                this, 
                runBrowseViewModelCallback);

            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderTreeViewModel.ReloadSelectedFolder += ReloadSelectedFolderEventHandler;
            _serviceModeManager.ServiceModeChanged += ServiceModeChanged;

            // Must run last, because it reads the pagination, grid and info panel of both
            // children, so they have to exist already. It also starts the view in folder mode.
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
            // The mode is copied into the browse view model, the search items and the search view
            // model they hold, so all three agree after each switch.
            _runBrowseViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.SearchViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
        }

        private void LoadPredefinedMethodsArchive()
        {
            _loadPredefinedMethodsArchiveInServiceModeCallback.LoadPredefinedMethodsArchiveInServiceMode();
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
            // Leaving search also clears the failed-search flag, so no stale no-results state
            // remains in folder mode.
            IsFailedSearch = false;
        }

        void ISearchCallback.AddSearchResults()
        {
            // With no active search, the result list and count are emptied. Otherwise the results
            // are reloaded, and the search counts as failed exactly when it found zero items. In
            // both cases the search view is then shown.
            if (!SearchViewModel.IsSearchActive)
            {
                SearchItemsViewModel.FolderItems.Clear();
                SearchItemsViewModel.NumberOfItems = 0;
            }
            else
            {
                SearchItemsViewModel.Reload(false);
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
        /// Swaps the active child and republishes its three panel view models, each setter raising
        /// its own change. IsInSearchMode is raised afterwards because it is derived from the grid.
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
            // Search results are reset on every return to folder mode.
            SearchItemsViewModel.ResetSearchResultList();
            SearchItemsViewModel.IsActive = false;
            _runBrowseViewModel.IsActive = true;

            PaginationViewModel = _runBrowseViewModel.PaginationViewModel;
            FolderItemsGridViewModel = _runBrowseViewModel.FolderItemsGridViewModel;
            InfoPanelViewModel = _runBrowseViewModel.InfoPanelViewModel;
            
            _runBrowseViewModel.UpdateSelectedItemsInCurrentFolder();

            RaisePropertyChanged(() => IsInSearchMode);
        }

        private FolderItemsGridViewModel _folderItemsGridViewModel;
        public FolderItemsGridViewModel FolderItemsGridViewModel
        {
            get => _folderItemsGridViewModel;
            private set
            {
                _folderItemsGridViewModel = value;
                RaisePropertyChanged(() => FolderItemsGridViewModel);
            }
        }

        private PaginationPanelViewModel _paginationViewModel;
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
                // The value is stored in the shared selection, not here. Turning it off clears
                // both the browse grid's current-folder selection and the search selection.
                _selection.IsMultipleFolderRunSelection = value;

                if (!value)
                {
                    _runBrowseViewModel.FolderItemsGridViewModel.ClearSelectedItemsInCurrentFolder();
                    SearchItemsViewModel.ClearSelection();
                }

                RaisePropertyChanged(() => IsMultipleFolderRunSelection);
            }
        }
        private bool _isFailedSearch;
        public bool IsFailedSearch
        {
            get => _isFailedSearch;
            set
            {
                if (_isFailedSearch == value)
                {
                    return;
                }

                _isFailedSearch = value;
                RaisePropertyChanged(() => IsFailedSearch);
            }
        }


        public bool IsInSearchMode
        {
            // Derived by reference: it is true when the published grid is the search grid, which
            // only ShowSearch sets.
            get => FolderItemsGridViewModel == SearchItemsViewModel.FolderItemsGridViewModel;
        }

        /// <summary>
        /// Selects the item's folder in the tree, then moves the pagination to the page holding the
        /// item's id, and only then makes it the grid's selected item.
        /// </summary>
        public void SelectFolderAndRun(FolderItemViewModel folderItemViewModel)
        {
            FolderTreeViewModel.SetSelectedFolder(folderItemViewModel.FolderId);
            PaginationViewModel.SelectPageOfItem(folderItemViewModel.Id);
            FolderItemsGridViewModel.SelectedItem = folderItemViewModel;
        }

        private void UpdateSelectedFolder()
        {
            var folder = FolderTreeViewModel.SelectedFolder;
            // When no folder is selected, the path is empty and the folder id is Guid.Empty.
            _runBrowseViewModel.FolderPath = folder != null ? folder.GetFolderPath : "";
            _runBrowseViewModel.SelectedFolderId = folder?.Id ?? Guid.Empty;

            // Also hands the folder to the search view model, if the search items hold one.
            if (SearchItemsViewModel.SearchViewModel != null)
            {
                SearchItemsViewModel.SearchViewModel.SelectedFolder = folder;
            }
        }

        private void OnServiceModeChanged(object sender, EventArgs eventArgs)
        {
            RaisePropertyChanged(() => IsServiceMode);
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls no-ops. _disposed is set and the base is
            // called even when disposing is false.
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                // The children are disposed and the three event handlers on the tree and the
                // manager are removed, so neither publisher keeps this view model alive through
                // its events.
                _runBrowseViewModel.Dispose();
                SearchItemsViewModel.Dispose();
                FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
                _serviceModeManager.ServiceModeChanged -= ServiceModeChanged;
                FolderTreeViewModel.ReloadSelectedFolder -= ReloadSelectedFolderEventHandler;

                if (_serviceModeManager != null)
                {
                    _serviceModeManager.ServiceModeChanged -= OnServiceModeChanged;
                }

                if (_folderTreeService != null)
                {
                    (_folderTreeService as IDisposable)?.Dispose();
                    _folderTreeService = null;
                }
            }
            _disposed = true;
            base.Dispose(disposing);
        }

        public void ClearSelectedSearchItems()
        {
            SearchItemsViewModel.ClearSelection();
        }
    }
}
