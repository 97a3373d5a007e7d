/*
 * Drives the method-choice step of creating an evaluation, with a tab of predefined methods and a
 * tab of user-defined methods. The user-defined tab shows either the contents of the folder chosen
 * in the folder tree or the search results, switched by assigning FolderItemsViewModel.
 * SearchViewModel reports back through the ISearchCallback members to add, show or remove results.
 * The search results list reports its selection through the IEvaluationSearchCallback members,
 * which write the chosen method into the shared CreateNewEvaluationSelection. Folder changes and
 * service-mode changes are passed down to the child views. Dispose unsubscribes these events and
 * disposes the children.
 */
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.GxP;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.MainBusiness.Models;
using System;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public sealed class SelectMethodViewModel : ValidationBase, ISearchCallback, IEvaluationSearchCallback
    {
        private readonly CreateNewEvaluationSelection _selection;
        private readonly IServiceModeManager _serviceModeManager;
        private readonly IEvaluationMethodSelectionCallback _evaluationMethodSelectionCallback;
        /// <summary>
        /// Held so it can be disposed with this object; set to null once disposed.
        /// </summary>
        private FolderTreeService _folderTreeService;
        private bool _disposed;

        /// <summary>
        /// The ViewModel currently shown: the folder contents or the search results
        /// </summary>
        private FolderItemsViewModelBase _folderItemsViewModel;

        /// <summary>
        /// This ViewModel shows user defined methods
        /// </summary>
        private EvaluationSearchItemsViewModel SearchItemsViewModel
        {
            get;
        }

        /// <summary>
        /// This ViewModel shows the methods in the selected folder
        /// </summary>
        private EvaluationMethodItemsViewModel EvaluationsItemsViewModel
        {
            get;
        }

        public FolderTreeViewModel FolderTreeViewModel { get; set; }

        public SearchViewModel SearchViewModel { get; set; }

        public FolderItemsViewModelBase FolderItemsViewModel
        {
            get
            {
                return _folderItemsViewModel;
            }
            set
            {
                _folderItemsViewModel = value;
                RaisePropertyChanged(() => FolderItemsViewModel);
            }
        }

        private readonly SelectPredefinedMethodViewModel _selectPredefinedMethodViewModel;
        public SelectPredefinedMethodViewModel SelectPredefinedMethodViewModel
        {
            get
            {
                // The predefined tree is refreshed on every read of this property, so each binding
                // read rebuilds its state.
                _selectPredefinedMethodViewModel.UpdateTreeViewModel();
                return _selectPredefinedMethodViewModel;
            }
        }

        private int _selectedMethodIndex = 0;
        public int SelectedMethodIndex
        {
            get
            {
                return _selectedMethodIndex;
            }
            set
            {
                _selectedMethodIndex = value;
                // The tab change is reported on every assignment, even to the same index, and no
                // property change is raised here.
                _evaluationMethodSelectionCallback.MethodTabChanged();
            }
        }

        private bool _isFailedSearch;
        public bool IsFailedSearch
        {
            get
            {
                return _isFailedSearch;
            }
            set
            {
                // Equal values are ignored so no redundant change is raised.
                if (_isFailedSearch == value)
                {
                    return;
                }

                _isFailedSearch = value;
                RaisePropertyChanged(() => IsFailedSearch);
            }
        }

        bool ISearchCallback.IsServiceMode
        {
            get
            {
                return _serviceModeManager.IsServiceMode;
            }
        }

        public bool IsInSearchMode
        {
            get
            {
                // A reference check on the view shown now; ShowFolder and ShowSearch raise its
                // change because nothing else does.
                return FolderItemsViewModel == SearchItemsViewModel;
            }
        }

        public SelectMethodViewModel(
            CreateNewEvaluationSelection selection,
            AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo session,
            IServiceModeManager serviceModeManager,
            PredefinedMethodFileSaver methodSaver,
            PredefinedMethodFileReader methodReader,
            IEvaluationMethodSelectionCallback evaluationMethodSelectionCallback,
            IRefreshTreeCallback refreshTreeCallback,
            IOpenItemCallback openItemCallback,
            IFeatureManager featureManager,
            GxPItemsMode gxPItemsMode)
        {
            _selection = selection;
            _serviceModeManager = serviceModeManager;
            _evaluationMethodSelectionCallback = evaluationMethodSelectionCallback;

            _selectPredefinedMethodViewModel = new SelectPredefinedMethodViewModel(selection, methodReader, evaluationMethodSelectionCallback, openItemCallback, featureManager);
            // The search is limited to evaluation methods, so runs, evaluations and assay methods
            // never appear in the results.
            SearchViewModel = new SearchViewModel(assayManager, this, gxPItemsMode, session.User.HasGxPRole)
            {
                SearchEvaluationMethods = true,
                SearchEvaluations = false,
                SearchRuns = false,
                SearchMethods = false
            };
            _folderTreeService = new FolderTreeService(assayManager);
            FolderTreeViewModel = new FolderTreeViewModel(_folderTreeService, refreshTreeCallback);
            EvaluationsItemsViewModel = new EvaluationMethodItemsViewModel(
                selection, assayManager, dialogService, progressService, session, true, evaluationMethodSelectionCallback, methodSaver, FolderTreeViewModel);

            // Passing this makes the search list report selection and open requests to the
            // IEvaluationSearchCallback members below.
            SearchItemsViewModel = new EvaluationSearchItemsViewModel(assayManager, dialogService, progressService, session, SearchViewModel, FolderTreeViewModel, SearchItemType.EvaluationMethod, this);

            // Subscribed after all child views exist, because the handlers use them; Dispose
            // removes the same handlers.
            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderTreeViewModel.ReloadSelectedFolder += ReloadSelectedFolderEventHandler;
            _serviceModeManager.ServiceModeChanged += ServiceModeChanged;
 
            // The page starts on the folder view, which also empties any previous search results.
            ShowFolder();
        }

        private void SelectedFolderChanged(object sender, EventArgs e)
        {
            UpdateSelectedFolder();
        }

        private void ReloadSelectedFolderEventHandler(object sender, EventArgs e)
        {
            EvaluationsItemsViewModel?.FolderChangeReload(e);
        }

        private void ServiceModeChanged(object sender, EventArgs e)
        {
            // The folder view, the search list and its search box are all updated, so each shows
            // items for the new mode.
            EvaluationsItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.SearchViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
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
            IsFailedSearch = false;
        }

        void ISearchCallback.AddSearchResults()
        {
            // With no search active, the results are emptied and counted as zero without marking
            // the search as failed; the search view is still shown.
            if (!SearchViewModel.IsSearchActive)
            {
                SearchItemsViewModel.FolderItems.Clear();
                SearchItemsViewModel.NumberOfItems = 0;
            }
            else
            {
                // Reloads from the first page, and a search with zero hits is flagged as failed.
                SearchItemsViewModel.Reload(false);
                IsFailedSearch = SearchItemsViewModel.NumberOfItems == 0;
            }

            ShowSearch();
        }

        internal void SelectedMethodChanged()
        {
            EvaluationsItemsViewModel.UpdateFromSelection();
            // A search-list selection that no longer matches the chosen method is cleared, so the
            // search rows do not show a stale selection.
            if (SearchItemsViewModel.SelectedItem != _selection.SelectedMethod)
            {
                SearchItemsViewModel.ClearSelection();
            }
            _selectPredefinedMethodViewModel.UpdateFromSelection();
        }

        void IEvaluationSearchCallback.SelectedItemChanged()
        {
            var selected = FolderItemsViewModel.SelectedItem;
            // Null or anything other than an evaluation method, such as a folder, clears the
            // method choice instead of selecting it.
            if (!(selected?.BrowseDataItem is EvaluationMethodBrowseData))
            {
                _selection.DeselectMethod();
                return;
            }

            _selection.SelectUserDefined(selected);
        }

        void IEvaluationSearchCallback.OpenItem()
        {
            _evaluationMethodSelectionCallback.OpenMethodRequested();
        }

        private void ShowFolder()
        {
            SearchItemsViewModel.ResetSearchResultList();
            FolderItemsViewModel = EvaluationsItemsViewModel;
            RaisePropertyChanged(() => IsInSearchMode);
        }

        private void ShowSearch()
        {
            FolderItemsViewModel = SearchItemsViewModel;
            RaisePropertyChanged(() => IsInSearchMode);
        }

        private void UpdateSelectedFolder()
        {
            var folder = FolderTreeViewModel.SelectedFolder;
            // With no folder selected, the folder view gets an empty path and an empty id.
            EvaluationsItemsViewModel.FolderPath = folder?.GetFolderPath ?? "";
            EvaluationsItemsViewModel.SelectedFolderId = folder?.Id ?? System.Guid.Empty;

            // The search is also told the folder, so its folder setting follows the tree.
            if (SearchItemsViewModel.SearchViewModel != null)
            {
                SearchItemsViewModel.SearchViewModel.SelectedFolder = folder;
            }
        }

        public void LoadPredefinedMethodsZipArchiveForServiceMode(string predefinedMethodsZipFilePath)
        {
            _selectPredefinedMethodViewModel.CreateZipTreeViewModel(predefinedMethodsZipFilePath);
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls do nothing, so handlers are not removed twice and children are not
            // disposed twice.
            if (_disposed)
                return;

            if (disposing)
            {
                EvaluationsItemsViewModel.Dispose();
                SearchItemsViewModel.Dispose();

                // Unsubscribing keeps the service-mode manager and the folder tree from calling
                // into this object after disposal.
                _serviceModeManager.ServiceModeChanged -= ServiceModeChanged;

                FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
                FolderTreeViewModel.ReloadSelectedFolder -= ReloadSelectedFolderEventHandler;

                // Disposed only if the service implements IDisposable; the field is then cleared
                // either way.
                if (_folderTreeService != null)
                {
                    (_folderTreeService as IDisposable)?.Dispose();
                    _folderTreeService = null;
                }
            }

            // Marked disposed even when called from a finalizer, where managed members are left
            // alone.
            _disposed = true;

            base.Dispose(disposing);
        }

    }
}
