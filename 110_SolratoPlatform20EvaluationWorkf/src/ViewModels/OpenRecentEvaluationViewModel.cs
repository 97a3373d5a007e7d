/*
 * Backs a screen for reopening recent evaluations, with one pane that shows either folder contents
 * or evaluation search results. The constructor records the signed-in user's id, builds an
 * evaluations-only search model, a folder tree and two item lists, subscribes to their events, and
 * starts in folder view. Tree selection feeds the folder list and the search, and search callbacks
 * swap the item pane and info panel as a pair. RefreshData sets up and runs a search by the stored
 * user id before refreshing the tree, which keys the results to the current user.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    /// <summary>
    /// Passes itself to the search objects it builds as both search callbacks, so their events
    /// return here.
    /// </summary>
    internal class OpenRecentEvaluationViewModel : ValidationBase, ISearchCallback, IEvaluationSearchCallback
    {
        #region Fields
        private IServiceModeManager _serviceModeManager;
        private readonly IHelpManager _help;
        private FolderItemsGridViewModel _folderItemsGridViewModel;
        private InfoPanelViewModel _infoPanelViewModel;
        private FolderItemsViewModelBase _folderItemsViewModel;
        private bool _isFailedSearch;
        /// <summary>
        /// Captured at construction and used by RefreshData to find the current user in the search
        /// model's user list.
        /// </summary>
        private Guid _currentUserId;
        private bool _disposed;
        #endregion

        #region Properties
        /// <summary>
        /// The folder list owns this flag; ShowHistoryChanged raises its change notice here.
        /// </summary>
        public bool IsShowVersionHistory => EvaluationsItemsViewModel.IsShowHistory;

        /// <summary>
        /// A new command is built on each read; closing only clears IsShowHistory on the folder
        /// list.
        /// </summary>
        public DelegateCommand CloseVersionHistoryCommand => new DelegateCommand(() => { EvaluationsItemsViewModel.IsShowHistory = false; });

        /// <summary>
        /// Exposes the service mode to the search model through the callback interface.
        /// </summary>
        bool ISearchCallback.IsServiceMode => _serviceModeManager.IsServiceMode;

        public SearchViewModel SearchViewModel { get; }

        /// <summary>
        /// Holds the EvaluationSearchItemsViewModel made in the constructor; IsInSearchMode
        /// compares against it by reference.
        /// </summary>
        public SearchItemsViewModel SearchItemsViewModel { get; set; }

        public EvaluationItemsViewModel EvaluationsItemsViewModel { get; set; }

        public FolderTreeViewModel FolderTreeViewModel { get; private set; }

        public FolderItemsGridViewModel FolderItemsGridViewModel
        {
            get => _folderItemsGridViewModel;
            set
            {
                _folderItemsGridViewModel = value;
                RaisePropertyChanged(() => FolderItemsGridViewModel);
            }
        }

        public InfoPanelViewModel InfoPanelViewModel
        {
            get => _infoPanelViewModel;
            private set
            {
                _infoPanelViewModel = value;
                RaisePropertyChanged(() => InfoPanelViewModel);
            }
        }

        public FolderItemsViewModelBase FolderItemsViewModel
        {
            get => _folderItemsViewModel;
            set
            {
                _folderItemsViewModel = value;
                RaisePropertyChanged(() => FolderItemsViewModel);
            }
        }

        public DelegateCommand OpenSelected { get; }

        public bool IsFailedSearch
        {
            get => _isFailedSearch;
            set
            {
                // Equal values return early so bindings are not notified again.
                if (_isFailedSearch == value)
                {
                    return;
                }

                _isFailedSearch = value;
                RaisePropertyChanged(() => IsFailedSearch);
            }
        }

        /// <summary>
        /// Has no setter, so ShowFolder and ShowSearch raise its notice after swapping the pane.
        /// </summary>
        public bool IsInSearchMode => FolderItemsViewModel == SearchItemsViewModel;

        #endregion

        #region Constructors  & Destructors

        public OpenRecentEvaluationViewModel(AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo securityHandler,
            IServiceModeManager serviceModeManager,
            IHelpManager help,
            IRefreshTreeCallback refreshTreeCallback,
            GxPItemsMode gxPItemsMode)
        {
            _currentUserId = securityHandler.User.UserId;
            _serviceModeManager = serviceModeManager;
            _help = help;
            // Evaluations are the only search target, and this instance is the search callback.
            SearchViewModel = new SearchViewModel(assayManager, this, gxPItemsMode, securityHandler.User.HasGxPRole) { SearchEvaluations = true, SearchRuns = false, SearchMethods = false, SearchEvaluationMethods = false };
            FolderTreeViewModel = new FolderTreeViewModel(new FolderTreeService(assayManager), refreshTreeCallback);
            EvaluationsItemsViewModel = new EvaluationItemsViewModel(assayManager, dialogService, progressService, securityHandler, true, gxPItemsMode, FolderTreeViewModel);
            EvaluationsItemsViewModel.ShowHistoryChanged += ShowHistoryChanged;
            // Must be built before ShowFolder, which resets this list's results.
            SearchItemsViewModel = new EvaluationSearchItemsViewModel(assayManager, dialogService, progressService, securityHandler, SearchViewModel, FolderTreeViewModel, SearchItemType.Evaluation, this);
            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderTreeViewModel.ReloadSelectedFolder += ReloadSelectedFolderEventHandler;
            _serviceModeManager.ServiceModeChanged += ServiceModeChanged;
            OpenSelected = new DelegateCommand(OpenEvaluation, CanOpenSelected);
            
            // Placed last because it uses both item lists; the screen opens on folders.
            ShowFolder();
        }

        private void SelectedFolderChanged(object sender, EventArgs e)
        {
            UpdateSelectedFolder();
        }

        #endregion

        private void ShowHistoryChanged(object sender, EventArgs eventArgs)
        {
            SetCurrentHelpContext();
            RaisePropertyChanged(() => IsShowVersionHistory);
        }

        private void ReloadSelectedFolderEventHandler(object sender, EventArgs e)
        {
            // Hands the reload event on to the folder list when it exists.
            EvaluationsItemsViewModel?.FolderChangeReload(e);
        }

        private void ServiceModeChanged(object sender, EventArgs e)
        {
            // Copies the new mode into the folder list, the search list and the search list's
            // search model.
            EvaluationsItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.SearchViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
        }

        void IEvaluationSearchCallback.OpenItem()
        {
            OpenEvaluation();
        }

        private bool CanOpenSelected()
        {
            // With no active search this is true, since && is evaluated before ||; an empty
            // selection is then handled in OpenEvaluation. During a search a selected evaluation
            // data item is required.
            return !SearchViewModel.IsSearchActive
                        || SearchItemsViewModel?.SelectedItem != null
                            && SearchItemsViewModel.SelectedItem.IsEvaluationDataItem;
        }

        private void OpenEvaluation()
        {
            // Uses the selection of whichever list the pane shows.
            var item = FolderItemsViewModel.SelectedItem;
            if (item == null)
            {
                return;
            }

            EvaluationsItemsViewModel.OpenEvaluation(item.BrowseDataItem);
        }

        void ISearchCallback.ShowSearchTab(bool value)
        {
            if (value)
            {
                ShowSearch();
                // Return keeps the folder view from replacing the search view.
                return;
            }

            ShowFolder();
        }

        void ISearchCallback.RemoveSearchResults()
        {
            // Also clears the failed-search flag when returning to folders.
            ShowFolder();
            IsFailedSearch = false;
        }

        void ISearchCallback.AddSearchResults()
        {
            // An inactive search empties the result list and zeroes its count; an active one
            // reloads and flags failure on zero items. Either way the search pane is shown.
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

        private void ShowFolder()
        {
            // Drops old results before showing the folder list.
            SearchItemsViewModel.ResetSearchResultList();
            FolderItemsViewModel = EvaluationsItemsViewModel;
            InfoPanelViewModel = EvaluationsItemsViewModel.InfoPanelViewModel;
            RaisePropertyChanged(() => IsInSearchMode);
        }

        private void ShowSearch()
        {
            FolderItemsViewModel = SearchItemsViewModel;
            InfoPanelViewModel = SearchItemsViewModel.InfoPanelViewModel;
            RaisePropertyChanged(() => IsInSearchMode);
        }

        private void UpdateSelectedFolder()
        {
            var folder = FolderTreeViewModel.SelectedFolder;

            // With no folder selected, the path becomes empty and the id becomes Guid.Empty.
            EvaluationsItemsViewModel.FolderPath = folder?.GetFolderPath ?? "";
            EvaluationsItemsViewModel.SelectedFolderId = folder?.Id ?? Guid.Empty;
            if (SearchItemsViewModel.SearchViewModel != null)
            {
                // Keeps search scope matched to the tree's selected folder.
                SearchItemsViewModel.SearchViewModel.SelectedFolder = folder;
            }
        }

        void IEvaluationSearchCallback.SelectedItemChanged()
        {
            // Prompts the view to re-check CanOpenSelected.
            OpenSelected.RaiseCanExecuteChanged();
        }

        public void RefreshData()
        {
            // Turns on user filtering, adds the user matching the stored id to the selected users,
            // and runs the search. After that it refreshes the tree and its folder items.
            SearchViewModel.SearchUsers = true;
            var currentUser = SearchViewModel.Users.FirstOrDefault(x => x.UserId == _currentUserId);
            SearchViewModel.SelectedUsers.Add(currentUser);
            SearchViewModel.Search();

            FolderTreeViewModel.RefreshTreeAndFolderItems();
        }

        private IHelpContext FindHelpTopic()
        {
            // Version history uses the GxP history page; otherwise the recent-evaluation page is
            // used.
            return IsShowVersionHistory ? new GxPHelpContext(HelpPages.GxP_VersionHistory) : new EvaluationHelpContext(HelpPages.OpenRecentEvaluation);
        }

        public void SetCurrentHelpContext()
        {
            _help.CurrentContext = FindHelpTopic();
        }

        public void Reset()
        {
            // Clears the selection of the info panel now shown.
            InfoPanelViewModel.SelectedItems.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // A second call stops here, so handlers are not removed twice and children are not
            // disposed twice.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _serviceModeManager.ServiceModeChanged -= ServiceModeChanged;
                FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
                FolderTreeViewModel.ReloadSelectedFolder -= ReloadSelectedFolderEventHandler;
                FolderTreeViewModel.Dispose();
                SearchItemsViewModel.Dispose();
            }

            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
