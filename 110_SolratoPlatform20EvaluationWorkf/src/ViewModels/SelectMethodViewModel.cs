/*
 * Coordinates the evaluation-method picker: a user-defined side built from a folder tree, the
 * chosen folder's items and an evaluation-method search, plus a predefined-method tab. The folder
 * list and the search list share one slot, FolderItemsViewModel, which ShowFolder and ShowSearch
 * swap; the ISearchCallback members decide which one is shown. A pick in either list is written
 * into the shared CreateNewEvaluationSelection, and SelectedMethodChanged pushes that selection
 * back into every view. The constructor subscribes to folder-tree and service-mode events, and
 * Dispose removes those subscriptions and disposes both item view models.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.Workflow.Models;
using ISearchCallback = Solrato.Platform20.Common.AssayManagement.ViewModels.ISearchCallback;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public sealed class SelectMethodViewModel : ValidationBase, ISearchCallback, IEvaluationSearchCallback
    {
        /// <summary>
        /// Shared selection written by this class and by the predefined tab; it is the one source
        /// both tabs sync from.
        /// </summary>
        private readonly CreateNewEvaluationSelection _selection;
        private readonly IServiceModeManager _serviceModeManager;
        private readonly IEvaluationMethodSelectionCallback _evaluationMethodSelectionCallback;
        private FolderItemsViewModelBase _folderItemsViewModel;
        private int _selectedMethodIndex;
        private bool _disposed;
        /// <summary>
        /// Drives the "no results" state; set when an active search returns zero items and cleared
        /// when results are removed.
        /// </summary>
        private bool _isFailedSearch;

        public SelectMethodViewModel(
            CreateNewEvaluationSelection selection,
            AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo securityHandler,
            IServiceModeManager serviceModeManager,
            PredefinedMethodFileSaver methodSaver,
            PredefinedMethodFileReader methodReader,
            IEvaluationMethodSelectionCallback evaluationMethodSelectionCallback,
            IRefreshTreeCallback refreshTreeCallback,
            IOpenItemCallback openItemCallback,
            Common.FeatureManagement.IFeatureManager featureManager,
            GxPItemsMode gxPItemsMode)
        {
            _selection = selection;
            _serviceModeManager = serviceModeManager;
            _evaluationMethodSelectionCallback = evaluationMethodSelectionCallback;

            // The predefined tab gets the same selection and callback, so choosing there replaces
            // a user-defined choice.
            SelectPredefinedMethodViewModel = new SelectPredefinedMethodViewModel(selection, methodReader, evaluationMethodSelectionCallback, openItemCallback, featureManager);

            // The search is limited to evaluation methods; evaluations, runs and methods are
            // switched off.
            SearchViewModel = new SearchViewModel(assayManager, this, gxPItemsMode, securityHandler.User.HasGxPRole)
            {
                SearchEvaluationMethods = true,
                SearchEvaluations = false,
                SearchRuns = false,
                SearchMethods = false
            };

            FolderTreeViewModel = new FolderTreeViewModel(new FolderTreeService(assayManager), refreshTreeCallback);

            EvaluationsItemsViewModel = new EvaluationMethodItemsViewModel(
                selection,
                assayManager,
                dialogService,
                progressService,
                securityHandler,
                true,
                evaluationMethodSelectionCallback,
                methodSaver,
                FolderTreeViewModel);

            SearchItemsViewModel = new EvaluationSearchItemsViewModel(assayManager, dialogService, progressService, securityHandler, SearchViewModel, FolderTreeViewModel, SearchItemType.EvaluationMethod, this);

            // Folder changes update the folder list's path and id; reload requests are forwarded
            // to the folder list.
            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderTreeViewModel.ReloadSelectedFolder += ReloadSelectedFolderEventHandler;

            _serviceModeManager.ServiceModeChanged += ServiceModeChanged;

            // The folder list is shown first, which also resets any search result list.
            ShowFolder();
        }

        /// <summary>
        /// Read live from the manager rather than cached, so the search sees the current mode.
        /// </summary>
        bool ISearchCallback.IsServiceMode => _serviceModeManager.IsServiceMode;

        private EvaluationSearchItemsViewModel SearchItemsViewModel { get; }

        private EvaluationMethodItemsViewModel EvaluationsItemsViewModel { get; }

        public FolderTreeViewModel FolderTreeViewModel { get; set; }

        public SearchViewModel SearchViewModel { get; set; }

        public FolderItemsViewModelBase FolderItemsViewModel
        {
            get => _folderItemsViewModel;
            set
            {
                _folderItemsViewModel = value;
                RaisePropertyChanged(() => FolderItemsViewModel);
            }
        }

        public SelectPredefinedMethodViewModel SelectPredefinedMethodViewModel { get; }

        public int SelectedMethodIndex
        {
            get => _selectedMethodIndex;
            set
            {
                _selectedMethodIndex = value;
                _evaluationMethodSelectionCallback.MethodTabChanged();
            }
        }

        /// <summary>
        /// Tab index 1 is the predefined-method tab.
        /// </summary>
        public bool IsPredefinedMethodTabSelected => SelectedMethodIndex == 1;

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

        /// <summary>
        /// Compares references: true only while the search list occupies the shared slot.
        /// </summary>
        public bool IsInSearchMode => FolderItemsViewModel == SearchItemsViewModel;

        private void SelectedFolderChanged(object sender, EventArgs e)
        {
            UpdateSelectedFolder();
        }

        private void ReloadSelectedFolderEventHandler(object sender, EventArgs e)
        {
            // Passes the event arguments through unchanged to the folder list.
            EvaluationsItemsViewModel?.FolderChangeReload(e);
        }

        /// <summary>
        /// Pushes the new mode into both lists and into the search's own SearchViewModel so they
        /// stay consistent.
        /// </summary>
        private void ServiceModeChanged(object sender, EventArgs e)
        {
            EvaluationsItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.SearchViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
        }

        #region ISearchCallback

        void ISearchCallback.ShowSearchTab(bool value)
        {
            if (value)
            {
                ShowSearch();
                return;
            }

            ShowFolder();
        }

        /// <summary>
        /// Returning to the folder view also clears the failed-search flag so no stale message
        /// remains.
        /// </summary>
        void ISearchCallback.RemoveSearchResults()
        {
            ShowFolder();
            IsFailedSearch = false;
        }

        void ISearchCallback.AddSearchResults()
        {
            // With no active search, results are emptied and the count zeroed instead of
            // reloading.
            if (!SearchViewModel.IsSearchActive)
            {
                SearchItemsViewModel.FolderItems.Clear();
                SearchItemsViewModel.NumberOfItems = 0;
            }
            else
            {
                // Reloads the results, then flags a failed search when nothing came back, e.g.
                // NumberOfItems 0 gives IsFailedSearch true and 3 gives false.
                SearchItemsViewModel.Reload(false);
                IsFailedSearch = SearchItemsViewModel.NumberOfItems == 0;
            }

            // Search results are shown in both branches, empty or not.
            ShowSearch();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Syncs every view from the shared selection after it changes.
        /// </summary>
        internal void SelectedMethodChanged()
        {
            EvaluationsItemsViewModel.UpdateFromSelection();

            // The search list's highlight is cleared only when it points at something other than
            // the selected method, so a method picked from the search keeps its highlight.
            if (SearchItemsViewModel.SelectedItem != _selection.SelectedMethod)
            {
                SearchItemsViewModel.ClearSelection();
            }

            SelectPredefinedMethodViewModel.UpdateFromSelection();
        }

        #endregion

        #region IEvaluationSearchCallback

        /// <summary>
        /// Reads the item from whichever list currently fills the slot, folder or search.
        /// </summary>
        void IEvaluationSearchCallback.SelectedItemChanged()
        {
            var selectedItem = FolderItemsViewModel.SelectedItem;

            // A null item, or an item whose browse data is not an evaluation method (a folder, for
            // instance), clears the selection.
            if (!(selectedItem?.BrowseDataItem is EvaluationMethodBrowseData _))
            {
                _selection.DeselectMethod();
                return;
            }

            _selection.SelectUserDefined(selectedItem);
        }

        void IEvaluationSearchCallback.OpenItem()
        {
            _evaluationMethodSelectionCallback.OpenMethodRequested();
        }

        #endregion

        /// <summary>
        /// Resets the search result list before switching, so returning to search starts empty
        /// until new results arrive.
        /// </summary>
        private void ShowFolder()
        {
            SearchItemsViewModel.ResetSearchResultList();
            FolderItemsViewModel = EvaluationsItemsViewModel;
            // IsInSearchMode is computed, so its change must be raised by hand after each swap.
            RaisePropertyChanged(() => IsInSearchMode);
        }

        private void ShowSearch()
        {
            FolderItemsViewModel = SearchItemsViewModel;
            RaisePropertyChanged(() => IsInSearchMode);
        }

        private void UpdateSelectedFolder()
        {
            FolderViewModel folder = FolderTreeViewModel.SelectedFolder;

            // With no folder selected, the folder list gets an empty path and Guid.Empty as id.
            EvaluationsItemsViewModel.FolderPath = folder?.GetFolderPath ?? "";
            EvaluationsItemsViewModel.SelectedFolderId = folder?.Id ?? Guid.Empty;

            // The selected folder is also passed into the search view model.
            if (SearchItemsViewModel.SearchViewModel != null)
            {
                SearchItemsViewModel.SearchViewModel.SelectedFolder = folder;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<SearchItemsViewModel>k__BackingField", Justification = "It is disposed. False warning.")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<EvaluationsItemsViewModel>k__BackingField", Justification = "It is disposed. False warning.")]
        protected override void Dispose(bool disposing)
        {
            // Guards against running cleanup twice.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                EvaluationsItemsViewModel.Dispose();
                SearchItemsViewModel.Dispose();
                // Removing the handlers stops the service-mode manager and folder tree from
                // holding references to this instance.
                _serviceModeManager.ServiceModeChanged -= ServiceModeChanged;
                FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
                FolderTreeViewModel.ReloadSelectedFolder -= ReloadSelectedFolderEventHandler;
            }

            _disposed = true;

            // Base cleanup runs last, after this class's own resources are released.
            base.Dispose(disposing);
        }
    }
}
