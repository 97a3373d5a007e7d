/*
 * A view model for the dialog where the user picks an evaluation to open, either by browsing a
 * folder tree or through a search that covers evaluations only. FolderItemsViewModel and
 * InfoPanelViewModel point to the folder items view model or the search items view model, and
 * ShowFolder and ShowSearch swap both together. Search and selection changes come back through the
 * two callback interfaces, and each one re-evaluates the OpenSelected command. When the folder
 * items view model raises its history flag, a version history panel is built from every stored
 * version of the selected evaluation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using ArtifactStatusExtension = Solrato.Platform20.Common.AssayManagement.Interfaces.ArtifactStatusExtension;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.GxP.ViewModels.VersionHistory;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    /// <summary>
    /// The constructor passes this instance to the search view model and the search items view
    /// model, so the explicit ISearchCallback and IEvaluationSearchCallback members run when those
    /// two report search state or selection changes.
    /// </summary>
    public sealed class OpenEvaluationViewModel : ValidationBase, ISearchCallback, IEvaluationSearchCallback
    {
        private readonly AssayManager _assayManager;
        private readonly SolratoSessionInfo _session;
        private readonly IServiceModeManager _serviceModeManager;
        private FolderTreeService _folderTreeService;
        private bool _disposed;
        private readonly IHelpManager _help;
        private FolderItemsGridViewModel _folderItemsGridViewModel;
        private InfoPanelViewModel _infoPanelViewModel;
        private FolderItemsViewModelBase _folderItemsViewModel;
        private bool _isFailedSearch;       

        public bool IsShowVersionHistory => EvaluationsItemsViewModel.IsShowHistory;

        /// <summary>
        /// Builds a new view model and queries all versions again on every read. It is read again
        /// when ShowHistoryChanged raises this property. It returns null while the history panel is
        /// hidden.
        /// </summary>
        public VersionHistoryViewModel VersionHistory
        {
            get
            {
                if (!IsShowVersionHistory)
                {
                    return null;
                }
                return CreateVersionHistory(EvaluationsItemsViewModel.SelectedItem);
            }
        }

        /// <summary>
        /// Each read creates a new command instance. Running it only clears the history flag, and
        /// ShowHistoryChanged then hides the panel through property notifications.
        /// </summary>
        public DelegateCommand CloseVersionHistoryCommand
        {
            get { return new DelegateCommand(() => { EvaluationsItemsViewModel.IsShowHistory = false; }); }
        }

        bool ISearchCallback.IsServiceMode => _serviceModeManager.IsServiceMode;

        public SearchViewModel SearchViewModel { get; }
        private SearchItemsViewModel SearchItemsViewModel { get; }
        public EvaluationItemsViewModel EvaluationsItemsViewModel { get; set; }
        public FolderTreeViewModel FolderTreeViewModel { get; }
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

        public DelegateCommand OpenSelected { get; set; }

        public bool IsFailedSearch
        {
            get => _isFailedSearch;
            set
            {
                if (_isFailedSearch == value) return;

                _isFailedSearch = value;
                RaisePropertyChanged(() => IsFailedSearch);
            }
        }

        /// <summary>
        /// A reference comparison with no backing field, so ShowFolder and ShowSearch raise its
        /// change notification themselves after swapping the view model.
        /// </summary>
        public bool IsInSearchMode => FolderItemsViewModel == SearchItemsViewModel;

        public OpenEvaluationViewModel(AssayManager assayManager,
                                    IDialogService dialogService,
                                    IProgressService progressService,
                                    SolratoSessionInfo session,
                                    IServiceModeManager serviceModeManager,
                                    IHelpManager help,
                                    IRefreshTreeCallback refreshTreeCallback,
                                    GxPItemsMode gxPItemsMode)
        {
            _assayManager = assayManager;
            _session = session;
            _serviceModeManager = serviceModeManager;
            _help = help;

            // Restricts the search to evaluations, matching the SearchItemType.Evaluation passed
            // to the search items view model below.
            SearchViewModel = new SearchViewModel(assayManager, this, gxPItemsMode, session.User.HasGxPRole)
            {
                SearchEvaluations = true,
                SearchRuns = false,
                SearchMethods = false,
                SearchEvaluationMethods = false
            };

            _folderTreeService = new FolderTreeService(assayManager);
            FolderTreeViewModel = new FolderTreeViewModel(_folderTreeService, refreshTreeCallback);
            EvaluationsItemsViewModel = new EvaluationItemsViewModel(assayManager, 
                                                                    dialogService, 
                                                                    progressService, 
                                                                    session, 
                                                                    true, 
                                                                    gxPItemsMode, 
                                                                    FolderTreeViewModel);
            // The handler for this event is not removed in Dispose, unlike the handlers subscribed
            // below.
            EvaluationsItemsViewModel.ShowHistoryChanged += ShowHistoryChanged;
            SearchItemsViewModel = new EvaluationSearchItemsViewModel(assayManager,
                                                                    dialogService,
                                                                    progressService,
                                                                    session,
                                                                    SearchViewModel,
                                                                    FolderTreeViewModel,
                                                                    SearchItemType.Evaluation,
                                                                    this);

            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderTreeViewModel.ReloadSelectedFolder += ReloadSelectedFolderEventHandler;

            _serviceModeManager.ServiceModeChanged += ServiceModeChanged;
            EvaluationsItemsViewModel.SelectedItemChanged += SelectedItemChanged;

            OpenSelected = new DelegateCommand(OpenEvaluation, CanOpenSelected);

            // Starts in folder mode, so FolderItemsViewModel and InfoPanelViewModel are non-null
            // as soon as construction finishes.
            ShowFolder();
        }

        private void SelectedItemChanged(object sender, EventArgs e)
        {
            OpenSelected.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Assumes a non-null selection, which holds only if the history flag is set while an item
        /// is selected.
        /// </summary>
        private VersionHistoryViewModel CreateVersionHistory(FolderItemViewModel selectedEvaluation)
        {
            var details = new List<DetailItem>
            {
                new DetailItem("Path", selectedEvaluation.FolderPath),
                new DetailItem("Description", selectedEvaluation.Description),
            };
            var versions = CreateHistoryVersions(selectedEvaluation);
            return new VersionHistoryViewModel(
                "Version history",
                "Versions",
                selectedEvaluation.Name,
                "Evaluation",
                details,
                versions);
        }

        private List<HistoryVersion> CreateHistoryVersions(FolderItemViewModel selectedItem)
        {
            // Asks for page 1 with a page size of int.MaxValue, so all versions arrive in one
            // page, then sorts them by ascending version number.
            return EvaluationsItemsViewModel
            .FolderItemsModel
            .GetPagedEvaluationVersions(false, 1, int.MaxValue, selectedItem.Id)
            .Items
            .OrderBy(v => v.EvaluationVersion)
            .Select(v =>
            {
                return new HistoryVersion(
                    "Version " + v.EvaluationVersion,
                    "Status: " + v.ArtifactStatus.ToDisplayString(),
                    CreateHistoryVersionDetailsAndSignaturesViewModel(v));
            }).ToList();
        }

        private HistoryVersionDetailsAndSignaturesViewModel CreateHistoryVersionDetailsAndSignaturesViewModel(EvaluationBrowseData v)
        {
            return new HistoryVersionDetailsAndSignaturesViewModel(
                                    CreateHistoryVersionDetails(v),
                                    _assayManager.ArtifactSignatureDataProvider
                                    .AppliedSignatures(v)
                                    .ToList());
        }

        private List<DetailItem> CreateHistoryVersionDetails(EvaluationBrowseData v)
        {
            // The action is attached to the "Version" detail row and opens exactly this version,
            // not the selected item's current version.
            var action = new DetailAction(
                                    () => { EvaluationsItemsViewModel.OpenEvaluation(v); },
                                    "Open evaluation version",
                                    "Opens version " + v.EvaluationVersion + " of the evaluation in the evaluation software");

            return new List<DetailItem>
            {
                new DetailItem("Version comment", v.Comment),
                new DetailItem("Status", v.ArtifactStatus.ToDisplayString()),
                new DetailItem("Version", v.EvaluationVersion.ToString(), action),
                new DetailItem("Date modified", v.ModifiedDate == null ? "" : Formatter.FormatDateWithoutSeconds(v.ModifiedDate.Value)),
                new DetailItem("Modified by", v.ModifiedByUserName + " (" + v.ModifiedByUserIdentityName + ")" ),
                new DetailItem("Software name", v.SoftwareName),
                new DetailItem("Software version", v.SoftwareVersion),
                new DetailItem("Date created", Formatter.FormatDateWithoutSeconds(v.CreatedDate)),
                new DetailItem("Created by", v.CreatedByUserName),
            };
        }

        private void SelectedFolderChanged(object sender, EventArgs e)
        {
            UpdateSelectedFolder();
        }

        /// <summary>
        /// The help context changes together with the panel, so help shows the version history page
        /// while the history panel is open.
        /// </summary>
        private void ShowHistoryChanged(object sender, EventArgs eventArgs)
        {
            SetCurrentHelpContext();
            RaisePropertyChanged(() => IsShowVersionHistory);
            RaisePropertyChanged(() => VersionHistory);
        }

        private void ReloadSelectedFolderEventHandler(object sender, EventArgs e)
        {
            EvaluationsItemsViewModel?.FolderChangeReload(e);
        }

        private void ServiceModeChanged(object sender, EventArgs e)
        {
            EvaluationsItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
            SearchItemsViewModel.SearchViewModel.IsServiceMode = _serviceModeManager.IsServiceMode;
        }

        void IEvaluationSearchCallback.OpenItem()
        {
            OpenEvaluation();
        }

        /// <summary>
        /// While a search is active, the search list's selection is checked. Otherwise the current
        /// items view model's selection is checked. In both cases the selected item must be a
        /// non-null evaluation data item.
        /// </summary>
        private bool CanOpenSelected()
        {
            if (SearchViewModel.IsSearchActive)
            {
                return SearchItemsViewModel?.SelectedItem != null && SearchItemsViewModel.SelectedItem.IsEvaluationDataItem;
            }
            else
            {
                return FolderItemsViewModel.SelectedItem.IsNotNull() && FolderItemsViewModel.SelectedItem.IsEvaluationDataItem;
            }
        }

        /// <summary>
        /// Opens whatever FolderItemsViewModel currently selects, which in search mode is the
        /// search list.
        /// </summary>
        private void OpenEvaluation()
        {
            FolderItemViewModel selected = FolderItemsViewModel.SelectedItem;
            EvaluationsItemsViewModel.OpenEvaluation(selected.BrowseDataItem);
        }

        /// <summary>
        /// Does nothing when the evaluation cannot be loaded.
        /// </summary>
        public void OpenSpecificEvaluation(Guid evaluationId)
        {
            if (!SelectSpecificEvaluation(evaluationId, out EvaluationBrowseData evalBrowseData))
                return;

            EvaluationsItemsViewModel.OpenEvaluation(evalBrowseData);
        }

        public bool SelectSpecificEvaluation(Guid evaluationId)
        {
            return SelectSpecificEvaluation(evaluationId, out _);
        }

        public void ShowVersionHistory()
        {
            EvaluationsItemsViewModel.IsShowHistory = true;
        }

        /// <summary>
        /// The loader resolves the id for the session user and returns the browse data through the
        /// out parameter. A null result means nothing is selected and false is returned. On
        /// success, the evaluation's folder is selected in the tree first, and then the item
        /// becomes the selection of the current items view model.
        /// </summary>
        private bool SelectSpecificEvaluation(Guid evaluationId, out EvaluationBrowseData evalBrowseData)
        {
            var evaluation = OpenEvaluationSpecificEvaluationLoader.LoadEvaluationInFolderItemViewModel(
                _session.User,
                evaluationId,
                _assayManager,
                FolderTreeViewModel,
                out evalBrowseData);

            if (evaluation == null)
                return false;

            FolderTreeViewModel.SetSelectedFolder(evaluation.FolderId);
            FolderItemsViewModel.SelectedItem = evaluation;

            return true;
        }

        void ISearchCallback.ShowSearchTab(bool value)
        {
            // Opening the search tab only switches the view and refreshes the command. Closing it
            // returns to folder mode and also clears the search selection, so CanOpenSelected
            // stops reporting a stale search item.
            if (value)
            {
                ShowSearch();
                OpenSelected.RaiseCanExecuteChanged();
                return;
            }

            ShowFolder();
            SearchItemsViewModel.SelectedItem = null;
        }

        void ISearchCallback.RemoveSearchResults()
        {
            ShowFolder();
            IsFailedSearch = false;
        }

        void ISearchCallback.AddSearchResults()
        {
            // With no active search, the results are emptied and the count is set to zero without
            // reloading. Either way, the view switches to search mode.
            if (!SearchViewModel.IsSearchActive)
            {
                SearchItemsViewModel.FolderItems.Clear();
                SearchItemsViewModel.NumberOfItems = 0;
            }
            else
            {
                SearchItemsViewModel.Reload(false);
                // A search is marked failed only when the reload returns zero items, for example 0
                // results → IsFailedSearch is true.
                IsFailedSearch = SearchItemsViewModel.NumberOfItems == 0;
            }
            ShowSearch();
        }

        private void ShowFolder()
        {
            // Every return to folder mode discards the previous search result list.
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
            // With no folder selected, the path becomes an empty string and the id becomes
            // Guid.Empty.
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
            FolderTreeViewModel.RefreshTreeAndFolderItems();
        }

        private IHelpContext FindHelpContext()
        {
            if (EvaluationsItemsViewModel.IsShowHistory)
            {
                return new GxPHelpContext(HelpPages.GxP_VersionHistory);
            }

            return new EvaluationHelpContext(HelpPages.Evaluation_OpenEvaluation);
        }

        public void SetCurrentHelpContext()
        {
            _help.CurrentContext = FindHelpContext();
        }

        /// <summary>
        /// Clears only the selection of the current info panel, which is the folder panel or the
        /// search panel depending on mode.
        /// </summary>
        public void Reset()
        {
            InfoPanelViewModel.SelectedItems.Clear();
        }

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // Guards against repeated calls. Handlers are detached before the child view models
            // are disposed, and base.Dispose always runs last.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _serviceModeManager.ServiceModeChanged -= ServiceModeChanged;
                FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
                FolderTreeViewModel.ReloadSelectedFolder -= ReloadSelectedFolderEventHandler;
                EvaluationsItemsViewModel.SelectedItemChanged -= SelectedItemChanged;

                FolderTreeViewModel.Dispose();

                SearchItemsViewModel.Dispose();

                if (_folderTreeService != null)
                {
                    (_folderTreeService as IDisposable)?.Dispose();
                    _folderTreeService = null;
                }
            }

            _disposed = true;

            base.Dispose(disposing);
        }

        #endregion
    }
}
