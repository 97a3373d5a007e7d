/*
 * Drives the open-recent-evaluation screen by switching one displayed item list between folder
 * browsing (EvaluationsItemsViewModel) and evaluation search results (SearchItemsViewModel). The
 * search view model reports back through ISearchCallback, and ShowFolder or ShowSearch then
 * publishes the matching list and its info panel together so grid and panel stay paired. Folder
 * tree selection events push the chosen folder into both the folder list and the search filter,
 * and service mode changes are copied into both lists. Opening always works on the selected item
 * of whichever list is displayed. Dispose detaches the service mode and folder tree handlers and
 * disposes the tree and search list.
 */
using System;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP;
using Solrato.Platform20.Common.GxP.Models;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.Preferences;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Signing;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    internal class OpenRecentEvaluationViewModel : ValidationBase, ISearchCallback, IEvaluationSearchCallback
    {
        private IServiceModeManager _serviceModeManager;
        private FolderTreeService _folderTreeService;
        private readonly IHelpManager _help;
        private FolderItemsGridViewModel _folderItemsGridViewModel;
        private InfoPanelViewModel _infoPanelViewModel;
        private FolderItemsViewModelBase _folderItemsViewModel;
        private bool _isFailedSearch;
        private Guid _currentUserId;
        private bool _disposed;

        /// <summary>
        /// Reads through to the evaluation list; change notification is raised from
        /// ShowHistoryChanged, not from this property.
        /// </summary>
        public bool IsShowVersionHistory => EvaluationsItemsViewModel.IsShowHistory;

        /// <summary>
        /// A new command instance is built on every read; executing it clears IsShowHistory on the
        /// evaluation list to hide the version history.
        /// </summary>
        public DelegateCommand CloseVersionHistoryCommand => new DelegateCommand(() => { EvaluationsItemsViewModel.IsShowHistory = false; });

        bool ISearchCallback.IsServiceMode => _serviceModeManager.IsServiceMode;

        public SearchViewModel SearchViewModel { get; }
        public SearchItemsViewModel SearchItemsViewModel { get; set; }

        public EvaluationItemsViewModel EvaluationsItemsViewModel { get; set; }

        public FolderTreeViewModel FolderTreeViewModel { get; private set; }

        public FolderItemsGridViewModel FolderItemsGridViewModel
        {
            get { return _folderItemsGridViewModel; }
            set
            {
                _folderItemsGridViewModel = value;
                RaisePropertyChanged(() => FolderItemsGridViewModel);
            }
        }

        public InfoPanelViewModel InfoPanelViewModel
        {
            get { return _infoPanelViewModel; }
            private set
            {
                _infoPanelViewModel = value;
                RaisePropertyChanged(() => InfoPanelViewModel);
            }
        }

        public FolderItemsViewModelBase FolderItemsViewModel
        {
            get { return _folderItemsViewModel; }
            set
            {
                _folderItemsViewModel = value;
                RaisePropertyChanged(() => FolderItemsViewModel);
            }
        }

        public DelegateCommand OpenSelected { get; }


        public bool IsFailedSearch
        {
            get { return _isFailedSearch; }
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
        /// Decided by reference identity, so it is true only while ShowSearch has installed
        /// SearchItemsViewModel as the displayed list.
        /// </summary>
        public bool IsInSearchMode => FolderItemsViewModel == SearchItemsViewModel;

        public OpenRecentEvaluationViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo session, IServiceModeManager serviceModeManager, IHelpManager help, IRefreshTreeCallback refreshTreeCallback, GxPItemsMode gxPItemsMode)
        {
            _currentUserId = session.User.UserId;
            _serviceModeManager = serviceModeManager;
            _help = help;

            // The search is limited to evaluations, and this instance is passed in so search state
            // changes come back through the ISearchCallback members below.
            SearchViewModel = new SearchViewModel(assayManager, this, gxPItemsMode, session.User.HasGxPRole)
            {
                SearchEvaluations = true,
                SearchRuns = false,
                SearchMethods = false,
                SearchEvaluationMethods = false,
            };
            _folderTreeService = new FolderTreeService(assayManager);
            // The same tree view model is handed to both item lists so folder list and search
            // share one folder selection.
            FolderTreeViewModel = new FolderTreeViewModel(_folderTreeService, refreshTreeCallback);

            EvaluationsItemsViewModel = new EvaluationItemsViewModel(assayManager, dialogService, progressService, session, true, gxPItemsMode, FolderTreeViewModel);
            EvaluationsItemsViewModel.ShowHistoryChanged += ShowHistoryChanged;
            SearchItemsViewModel = new EvaluationSearchItemsViewModel(assayManager, dialogService, progressService, session, SearchViewModel, FolderTreeViewModel, SearchItemType.Evaluation, this);

            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderTreeViewModel.ReloadSelectedFolder += ReloadSelectedFolderEventHandler;

            _serviceModeManager.ServiceModeChanged += ServiceModeChanged;

            // CanExecute is re-queried when IEvaluationSearchCallback.SelectedItemChanged raises
            // CanExecuteChanged.
            OpenSelected = new DelegateCommand(OpenEvaluation, CanOpenSelected);
            // Starts in folder view; this must come after both item view models are assigned
            // because ShowFolder uses both.
            ShowFolder();
        }

        private void SelectedFolderChanged(object sender, EventArgs e)
        {
            UpdateSelectedFolder();
        }

        private void ShowHistoryChanged(object sender, EventArgs eventArgs)
        {
            SetCurrentHelpContext();
            RaisePropertyChanged(() => IsShowVersionHistory);
        }

        private void ReloadSelectedFolderEventHandler(object sender, EventArgs e)
        {
            EvaluationsItemsViewModel?.FolderChangeReload(e);
        }

        private void ServiceModeChanged(object sender, EventArgs e)
        {
            // Service mode is copied to three places: the folder list, the search list and the
            // search list's own search view model.
            EvaluationsItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.SearchViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
        }


        void IEvaluationSearchCallback.OpenItem()
        {
            OpenEvaluation();
        }

        /// <summary>
        /// While a search is active, only a selected evaluation result may be opened; in folder
        /// view the command is always enabled, so OpenEvaluation does nothing when no item is
        /// selected.
        /// </summary>
        private bool CanOpenSelected()
        {
            if (SearchViewModel.IsSearchActive)
            {
                return SearchItemsViewModel?.SelectedItem != null && SearchItemsViewModel.SelectedItem.IsEvaluationDataItem;
            }
            return true;
        }

        private void OpenEvaluation()
        {
            // Uses the displayed list, so in search mode the selected search result is opened
            // through the evaluation list's OpenEvaluation.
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
            // With no active search the result list is emptied and its count zeroed; otherwise it
            // reloads from the first page (keepPage false) and the search counts as failed when it
            // yields zero items. The search view is shown in both cases.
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
            // Leaving search mode discards the previous result list before the folder list is
            // displayed.
            SearchItemsViewModel.ResetSearchResultList();
            FolderItemsViewModel = EvaluationsItemsViewModel;
            InfoPanelViewModel = EvaluationsItemsViewModel.InfoPanelViewModel;
            // IsInSearchMode is computed from FolderItemsViewModel, so its change must be raised
            // by hand after each swap.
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
            // With no selected folder the evaluation list gets an empty path and Guid.Empty as
            // folder id.
            EvaluationsItemsViewModel.FolderPath = folder != null ? folder.GetFolderPath : "";
            EvaluationsItemsViewModel.SelectedFolderId = folder != null ? folder.Id : Guid.Empty;

            if (SearchItemsViewModel.SearchViewModel != null)
            {
                SearchItemsViewModel.SearchViewModel.SelectedFolder = folder;
            }
        }

        void IEvaluationSearchCallback.SelectedItemChanged()
        {
            OpenSelected.RaiseCanExecuteChanged();
        }

        public void RefreshData()
        {
            // Turns on the user filter and adds the signed-in user, matched by _currentUserId, to
            // the selected users; the search then runs before the tree and its folder items are
            // refreshed.
            SearchViewModel.SearchUsers = true;
            var currentUserSearchViewModel = SearchViewModel.Users.FirstOrDefault(x => x.UserId == _currentUserId);
            SearchViewModel.SelectedUsers.Add(currentUserSearchViewModel);

            SearchViewModel.Search();
            FolderTreeViewModel.RefreshTreeAndFolderItems();
        }

        private IHelpContext FindHelpContext()
        {

            // The help page follows what is visible: the record history page while version history
            // is shown, the open-recent-evaluation page otherwise.
            if (IsShowVersionHistory)
            {
                return new GxPHelpContext(HelpPages.RecordHistory);
            }

            return new EvaluationHelpContext(HelpPages.OpenRecentEvaluation);
        }

        public void SetCurrentHelpContext()
        {
            _help.CurrentContext = FindHelpContext();
        }

        public void Reset()
        {
            // Clears selected items only on the info panel currently displayed, which belongs to
            // either the folder list or the search list.
            InfoPanelViewModel.SelectedItems.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // Repeat calls return at once, so handlers are detached and children disposed once.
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

                // The folder tree service is disposed only if it implements IDisposable, and the
                // field is cleared either way.
                if (_folderTreeService != null)
                {
                    (_folderTreeService as IDisposable)?.Dispose();
                    _folderTreeService = null;
                }
            }

            _disposed = true;
            base.Dispose(disposing);
        }
    }

}
