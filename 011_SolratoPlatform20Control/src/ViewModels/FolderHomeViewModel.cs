/*
 * Hosts a folder browser whose tabs hold either the items of one folder or search results, driven
 * by a folder tree and a search panel. The constructor builds the folder tree service, the tree,
 * the search models and one mode-specific items model, then selects the first tab. Tree selection
 * changes flow through UpdateSelectedFolder into every tab and into the search model.
 * ShowSearchTab swaps the tab collection between the search tab and the folder tab, and
 * AddSearchResults and RemoveSearchResults drive that swap. The service-mode flag is pushed down
 * to the search panel, the search tab and the items model.
 */
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.GxP.Models;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Interfaces;
using Solrato.Platform20.Common.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Solrato.Platform20.Control.ViewModels
{
    public class FolderHomeViewModel : ValidatingViewModel, ISearchCallback
    {
        private readonly IProcedureSignatureStarter _procedureSignatureStarter;
        /// <summary>
        /// Backing field for IsSearchViewModelInServiceMode.
        /// </summary>
        private bool _isSearchViewModel;
        /// <summary>
        /// Set once cleanup has run, so that repeated Dispose calls skip it and only forward to the
        /// base class.
        /// </summary>
        private bool _myDisposed;
        private FolderItemsViewModelBase _selectedFolderItemsViewModel;
        private bool _isServiceMode;
        /// <summary>
        /// Published-procedure tree service for PublishedProcedure and ManageProcedures modes, the
        /// plain tree service for every other mode; released in Dispose.
        /// </summary>
        private IFolderTreeService _folderTreeService;

        private GxPItemsMode ItemsToShow { get; }

        protected AssayManager AssayManager { get; }
        protected IDialogService DialogService { get; }
        protected IProgressService ProgressService { get; }
        protected SolratoSessionInfo Session { get; }
        protected IShowMethodCallback ShowMethodCallback { get; }

        public FolderTreeViewModel FolderTreeViewModel { get; private set; }
        public SearchItemsViewModel SearchItemsViewModel { get; private set; }
        public FolderItemsViewModelBase ItemsViewModel { get; private set; }
        public ObservableCollection<FolderItemsViewModelBase> FolderItemsViewModels { get; private set; }
        public SearchViewModel SearchViewModel { get; }

        public FolderItemsViewModelBase SelectedFolderItemsViewModel
        {
            get { return _selectedFolderItemsViewModel; }
            // Leaving the current value unchanged avoids re-selecting the tree folder and raising
            // change notifications for nothing.
            set
            {
                if (_selectedFolderItemsViewModel == value)
                {
                    return;
                }

                var itemViewModel = _selectedFolderItemsViewModel;
                _selectedFolderItemsViewModel = value;

                // The previous tab is deactivated before the new one is activated, so at most one
                // tab is active at any time.
                if (itemViewModel != null)
                {
                    itemViewModel.IsActive = false;
                }

                if (_selectedFolderItemsViewModel != null)
                {
                    // Moves the tree back to the folder the incoming tab last showed, so switching
                    // tabs also restores the tree selection.
                    FolderTreeViewModel.SetSelectedFolder(_selectedFolderItemsViewModel.LastSelectedItemFolderId);
                    _selectedFolderItemsViewModel.IsActive = true;
                }

                RaisePropertyChanged(() => SelectedFolderItemsViewModel);
                // IsInSearchMode is derived from this property, so its binding must be refreshed
                // too.
                RaisePropertyChanged(() => IsInSearchMode);
            }
        }

        public bool IsServiceMode
        {
            get
            {
                return _isServiceMode;
            }

            // Dereferences ItemsViewModel, which is only assigned for the four modes handled in
            // PopulateFolderItemsViewModels.
            set
            {
                if (_isServiceMode == value)
                {
                    return;
                }

                _isServiceMode = value;
                SearchViewModel.IsServiceMode = value;
                SearchItemsViewModel.IsServiceMode = value;
                ItemsViewModel.IsServiceMode = value;
                // The search tab shows its service-mode state only while it is the selected tab.
                // For example, turning service mode on while the folder tab is selected leaves
                // this false.
                IsSearchViewModelInServiceMode = value && (_selectedFolderItemsViewModel is SearchItemsViewModel);
            }
        }

        public bool IsSearchViewModelInServiceMode
        {
            get
            {
                return _isSearchViewModel;
            }

            set
            {
                if (_isSearchViewModel == value)
                {
                    return;
                }

                _isSearchViewModel = value;
                RaisePropertyChanged(() => IsSearchViewModelInServiceMode);
            }
        }
        public bool IsPublishedProcedures { get; }

        /// <summary>
        /// Convenience constructor with no method callback and no permissions. Because every
        /// permission lookup falls back to false, the tree has add, import, remove, rename and
        /// drag-and-drop disabled.
        /// </summary>
        public FolderHomeViewModel(
            FolderTypeMode mode,
            AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo session,
            IProcedureSignatureStarter procedureSignatureStarter)
            : this(
                  mode,
                  assayManager,
                  dialogService,
                  progressService,
                  session,
                  null,
                  GxPItemsMode.BothNormalAndGxP,
                  null,
                  procedureSignatureStarter,
                  false)
        {
        }

        public FolderHomeViewModel(
           FolderTypeMode mode,
           AssayManager assayManager,
           IDialogService dialogService,
           IProgressService progressService,
           SolratoSessionInfo session,
           IShowMethodCallback showMethodCallback,
           GxPItemsMode itemsToShow,
           IUserPermissions userPermissions,
           IProcedureSignatureStarter procedureSignatureStarter,
           bool isGxP)
        {
            // Only the assay manager is checked for null; the other dependencies are stored as
            // given.
            if (assayManager == null)
            {
                throw new ArgumentNullException(nameof(assayManager));
            }

            _procedureSignatureStarter = procedureSignatureStarter;
            IsPublishedProcedures = mode == FolderTypeMode.PublishedProcedure;

            if (mode == FolderTypeMode.PublishedProcedure || mode == FolderTypeMode.ManageProcedures)
            {
                _folderTreeService = new PublishedFolderTreeService(assayManager);
            }
            else
            {
                _folderTreeService = new FolderTreeService(assayManager);
            }

            // Each tree editing feature depends on a single permission, so a null permission
            // object disables them all.
            FolderTreeViewModel = new FolderTreeViewModel(_folderTreeService, null)
            {
                EnableAdd = userPermissions?.CanCreateItems ?? false,
                EnableImport = userPermissions?.CanCreateItems ?? false,
                EnableRemove = userPermissions?.CanDeleteItems ?? false,
                EnableRename = userPermissions?.CanMoveAndRenameItems ?? false,
                EnableDragDrop = userPermissions?.CanMoveAndRenameItems ?? false
            };

            AssayManager = assayManager;
            DialogService = dialogService;
            ProgressService = progressService;
            Session = session;
            ShowMethodCallback = showMethodCallback;
            ItemsToShow = itemsToShow;

            // These handlers are detached in Dispose before the tree is disposed.
            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderTreeViewModel.ReloadSelectedFolder += ReloadSelectedFolderEventHandler;

            // SearchViewModel must exist before PopulateFolderItemsViewModels runs, because that
            // method sets its SearchMethods and SearchRuns flags. The search tab in turn needs
            // both the search model and the tree.
            SearchViewModel = new SearchViewModel(assayManager, this, itemsToShow, isGxP);
            SearchItemsViewModel = new SearchItemsViewModel(AssayManager, DialogService, ProgressService, Session, true, SearchViewModel, FolderTreeViewModel);

            PopulateFolderItemsViewModels(mode);

            // Selecting through the property activates the tab and syncs the tree to its last
            // folder. For a mode not handled by the switch the collection stays empty and nothing
            // is selected.
            if (FolderItemsViewModels.Count > 0)
            {
                SelectedFolderItemsViewModel = FolderItemsViewModels.First();
            }
        }

        public bool IsInSearchMode
        {
            get{ return SelectedFolderItemsViewModel == SearchItemsViewModel; }
        }

        /// <summary>
        /// With true, the collection ends up holding only the search tab, which becomes selected
        /// with its selection cleared. With false, the folder tab is restored only when it is not
        /// already in the collection.
        /// </summary>
        public void ShowSearchTab(bool value)
        {
            if (value)
            {
                // After Clear the Contains check below is false, so the search tab is always added
                // here.
                FolderItemsViewModels.Clear();
                SearchItemsViewModel.SelectedItem = null;
                SelectedFolderItemsViewModel = SearchItemsViewModel;

                if (!FolderItemsViewModels.Contains(SearchItemsViewModel))
                {
                    FolderItemsViewModels.Add(SearchItemsViewModel);
                    SelectedFolderItemsViewModel = SearchItemsViewModel;
                }
            }
            else if ((ItemsViewModel != null) && (!FolderItemsViewModels.Contains(ItemsViewModel)))
           {
                FolderItemsViewModels.Clear();
                // The restored folder tab takes the folder chosen in the search panel, or
                // Guid.Empty when none is chosen.
                ItemsViewModel.SelectedFolderId = SearchViewModel.SelectedFolder?.Id ?? Guid.Empty;
                FolderItemsViewModels.Add(ItemsViewModel);
                SelectedFolderItemsViewModel = ItemsViewModel;
            }
            IsSearchViewModelInServiceMode = value && IsServiceMode;
        }

        /// <summary>
        /// Empties the search result list and swaps the collection back to the folder tab.
        /// </summary>
        public virtual void RemoveSearchResults()
        {
            if (SearchItemsViewModel == null)
            {
                return;
            }

            SearchItemsViewModel.ResetSearchResultList();
            ShowSearchTab(false);
        }

        public void AddSearchResults()
        {
            // When no search is active, the results and their count are cleared, but the tabs are
            // left unchanged.
            if (!SearchViewModel.IsSearchActive)
            {
                SearchItemsViewModel.FolderItems.Clear();
                SearchItemsViewModel.NumberOfItems = 0;
            }

            else if (SearchItemsViewModel != null)
            {
                // An active search reloads the results before the search tab is shown, so the tab
                // opens with current data.
                SearchItemsViewModel.Reload(false);
                ShowSearchTab(true);
            }

            RaisePropertyChanged(() => FolderItemsViewModels);
        }

        public void LoadListsWithData()
        {
            // Reloading starts at the tree; folder items follow through the tree's own refresh and
            // the selection events.
            FolderTreeViewModel.RefreshTreeAndFolderItems();
        }

        /// <summary>
        /// Creates the single items model for the given mode and sets which item kinds the search
        /// looks for. Runs: runs only. Methods and ManageProcedures: methods only.
        /// PublishedProcedure: neither.
        /// </summary>
        private void PopulateFolderItemsViewModels(FolderTypeMode mode)
        {
            FolderItemsViewModels = new ObservableCollection<FolderItemsViewModelBase>();

            switch (mode)
            {
                case FolderTypeMode.Runs:
                    {
                        ItemsViewModel = new RunItemsViewModel(AssayManager, DialogService, ProgressService, Session, true, ItemsToShow, FolderTreeViewModel);

                        // The collection is new and empty here, so this check always passes.
                        if (!FolderItemsViewModels.Contains(ItemsViewModel))
                        {
                            FolderItemsViewModels.Add(ItemsViewModel);
                        }

                        SearchViewModel.SearchMethods = false;
                        SearchViewModel.SearchRuns = true;
                    }
                    break;

                case FolderTypeMode.Methods:
                    {
                        ItemsViewModel = new MethodItemsViewModel(AssayManager, DialogService, ProgressService, Session, true, FolderTreeViewModel);

                        if (!FolderItemsViewModels.Contains(ItemsViewModel))
                        {
                            FolderItemsViewModels.Add(ItemsViewModel);
                        }

                        SearchViewModel.SearchMethods = true;
                        SearchViewModel.SearchRuns = false;
                    }
                    break;

                case FolderTypeMode.PublishedProcedure:
                {
                    ItemsViewModel = new PublishedItemsViewModel(AssayManager, DialogService, ProgressService, Session, true);

                    if (!FolderItemsViewModels.Contains(ItemsViewModel))
                    {
                        FolderItemsViewModels.Add(ItemsViewModel);
                    }

                    SearchViewModel.SearchMethods = false;
                    SearchViewModel.SearchRuns = false;
                }
                    break;
                case FolderTypeMode.ManageProcedures:
                {                        
                    // Unlike the other modes, this model is built from a ManageProcedureModel that
                    // carries the procedure signature starter and the method callback instead of
                    // the tree.
                    ItemsViewModel = new ManageProcedureViewModel(new ManageProcedureModel(AssayManager, Session, false, _procedureSignatureStarter), DialogService, ProgressService, ShowMethodCallback );

                    if (!FolderItemsViewModels.Contains(ItemsViewModel))
                    {
                        FolderItemsViewModels.Add(ItemsViewModel);
                    }

                    SearchViewModel.SearchMethods = true;
                    SearchViewModel.SearchRuns = false;
                }
                    break;
            }
        }

        private void SelectedFolderChanged(object sender, EventArgs e)
        {
            UpdateSelectedFolder();
        }

        /// <summary>
        /// Every tab receives the tree's folder path, or an empty string when no folder is
        /// selected. Only non-search tabs receive the folder id; the search tab always gets
        /// Guid.Empty.
        /// </summary>
        private void UpdateSelectedFolder()
        {
            foreach (FolderItemsViewModelBase viewModel in FolderItemsViewModels)
            {
                viewModel.FolderPath = FolderTreeViewModel.SelectedFolder?.GetFolderPath ?? "";
                viewModel.SelectedFolderId = FolderTreeViewModel.SelectedFolder != null && !(viewModel is SearchItemsViewModel) ? FolderTreeViewModel.SelectedFolder.Id : Guid.Empty;
            }
            // Passes the tree selection on to the search model used by the search tab.
            SearchItemsViewModel.SearchViewModel.SelectedFolder = FolderTreeViewModel.SelectedFolder;
        }

        private void ReloadSelectedFolderEventHandler(object sender, EventArgs e)
        {
            // Reloads only the first tab bound to the tree's selected folder. Since the search tab
            // holds Guid.Empty, it normally does not match.
            FolderItemsViewModels.FirstOrDefault(x => x.SelectedFolderId == FolderTreeViewModel.SelectedFolder.Id)?.FolderChangeReload(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (!_myDisposed)
            {
                if (disposing)
                {
                    SearchItemsViewModel?.Dispose();
                    foreach (FolderItemsViewModelBase viewModel in FolderItemsViewModels)
                    {
                        viewModel.Dispose();
                    }

                    // While the search tab is showing, ShowSearchTab has removed the folder tab
                    // from the collection, so it is disposed here separately.
                    if (ItemsViewModel != null && !FolderItemsViewModels.Contains(ItemsViewModel))
                    {
                        ItemsViewModel.Dispose();
                    }

                    if (FolderTreeViewModel != null)
                    {
                        // Handlers are detached before the tree is disposed so that it holds no
                        // references back to this object.
                        FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
                        FolderTreeViewModel.ReloadSelectedFolder -= ReloadSelectedFolderEventHandler;
                        FolderTreeViewModel.Dispose();
                    }

                    if (_folderTreeService != null)
                    {
                        (_folderTreeService as IDisposable)?.Dispose();
                        // The service is released only if it implements IDisposable, and the field
                        // is cleared either way.
                        _folderTreeService = null;
                    }
                }
               _myDisposed = true;
            }

            // The base class is called even when cleanup already ran.
            base.Dispose(disposing);
        }
    }
}
