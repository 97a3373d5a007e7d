/*
 * Lets a user pick a method or an evaluation method either from a folder tree or from search
 * results. The folder tree's selection is pushed into the shown list as SelectedFolderId, while
 * FolderItems switches between a browse list and a search-result list built for the chosen type.
 * Only the list currently held in FolderItems has SelectedFolderItemChanged attached, so its
 * selection alone feeds SelectedFolderItem, which is then reported to the supplied
 * ISelectedFolderChangedHandler. SearchViewModel receives this instance as its callback.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    /// <summary>
    /// Called each time the shown list's selected item changes, after SelectedFolderItem has
    /// already been updated; it is not called for folder tree changes.
    /// </summary>
    public interface ISelectedFolderChangedHandler
    {
        void SelectedFolderChanged(); 
    }

    public enum BrowseMethodType { Method, EvaluationMethod }

    public class BrowseMethodViewModel : PropertyChangedNotifier, ISearchCallback, IDisposable
    {
        private readonly ISelectedFolderChangedHandler _callback;
        public BrowseMethodType TypeOfOpenDialog { get; }
        public FolderTreeViewModel FolderTreeViewModel { get; }
        /// <summary>
        /// The list shown while browsing folders; it is fixed after construction and restored by
        /// ShowFolder.
        /// </summary>
        private FolderItemsViewModelBase BrowseItemsViewModel { get; set; }
        /// <summary>
        /// Holds search results; ShowSearch swaps it into FolderItems and ShowFolder empties it.
        /// </summary>
        private SearchItemsViewModel SearchItemsViewModel { get; set; }

        private FolderItemsViewModelBase _folderItems;
        /// <summary>
        /// Whichever of the two lists is on screen; setting it raises a notification so views
        /// rebind to the new list.
        /// </summary>
        public FolderItemsViewModelBase FolderItems
        {
            get => _folderItems;
            set
            {
                _folderItems = value;
                RaisePropertyChanged(() => (FolderItems));
            }
        }

        public string ItemType => FolderItems.Title;

        private string _listLabelContent;
        public string ListLabelContent
        {
            get => _listLabelContent;
            set
            {
                _listLabelContent = value;
                RaisePropertyChanged(() => (ListLabelContent));
            }
        }

        private FolderItemViewModel _selectedFolderItem;
        public FolderItemViewModel SelectedFolderItem
        {
            get => _selectedFolderItem;
            set
            {
                // Skipping an unchanged value avoids a redundant notification when the list
                // reports the same item again.
                if (value == _selectedFolderItem)
                    return;

                _selectedFolderItem = value;
                RaisePropertyChanged(() => (SelectedFolderItem));
            }
        }

        public SearchViewModel SearchViewModel { get; }

        public BrowseMethodViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService,
            SolratoSessionInfo securityHandler, BrowseMethodType typeOfOpenDialog, ISelectedFolderChangedHandler callback)
        {
            TypeOfOpenDialog = typeOfOpenDialog;
            _callback = callback;

            FolderTreeViewModel = new FolderTreeViewModel(new FolderTreeService(assayManager));

            // Both cases build the same search objects and differ only in the browse list and the
            // item kind searched; for example, EvaluationMethod sets SearchEvaluationMethods. Runs
            // are never searched.
            switch (typeOfOpenDialog)
            {
                case BrowseMethodType.Method:
                    BrowseItemsViewModel = new MethodItemsViewModel(assayManager, dialogService, progressService, securityHandler, false, FolderTreeViewModel);
                    SearchViewModel = new SearchViewModel(assayManager, this, securityHandler.User.HasGxPRole);
                    SearchItemsViewModel = new SearchItemsViewModel(assayManager, dialogService, progressService, securityHandler, false, SearchViewModel, FolderTreeViewModel);
                    SearchViewModel.SearchMethods = true;
                    SearchViewModel.SearchRuns = false;
                    break;

                case BrowseMethodType.EvaluationMethod:
                    BrowseItemsViewModel = new EvaluationMethodItemsForSaveOpenDialogViewModel(assayManager, dialogService, progressService, securityHandler, false);
                    SearchViewModel = new SearchViewModel(assayManager, this, securityHandler.User.HasGxPRole);
                    SearchItemsViewModel = new SearchItemsViewModel(assayManager, dialogService, progressService, securityHandler, false, SearchViewModel, FolderTreeViewModel);
                    SearchViewModel.SearchEvaluationMethods = true;
                    SearchViewModel.SearchRuns = false;
                    break;

                default:
                    // Reached only for a value outside the two named members, such as an integer
                    // cast to the enum.
                    throw new ArgumentException("Unhandled open dialog type: " + typeOfOpenDialog);
            }

            // The searched item kind is fixed by the switch above, so the type selector is hidden.
            SearchViewModel.IsSelectItemTypeAvailable = false;
            FolderItems = BrowseItemsViewModel;
            // These column settings reach only the browse list, because FolderItems holds
            // BrowseItemsViewModel at this point; the search list's grid keeps its own settings.
            FolderItems.FolderItemsGridViewModel.NameVisible = true;
            FolderItems.FolderItemsGridViewModel.StatusVisible = false;
            FolderItems.FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItems.FolderItemsGridViewModel.ModifiedByVisible = false;
            FolderItems.FolderItemsGridViewModel.ShowExtraColumns = false;
            FolderItems.FolderItemsGridViewModel.HideShowMoreColumns = true;
            FolderItems.IsServiceMode = false;
            // Handlers are attached before SetSelectedFolder, so any folder change it raises
            // already reaches UpdateSelectedFolder.
            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderItems.SelectedItemChanged += SelectedFolderItemChanged;
            FolderTreeViewModel.SetSelectedFolder();
        }

        private void SelectedFolderChanged(object sender, EventArgs e)
        {
            UpdateSelectedFolder();
        }

        private void UpdateSelectedFolder()
        {
            // With no folder selected the list gets Guid.Empty. The id goes to whichever list is
            // currently shown.
            FolderItems.SelectedFolderId = FolderTreeViewModel.SelectedFolder?.Id ?? Guid.Empty;
            RaisePropertyChanged(() => (FolderItems));
        }

        private void SelectedFolderItemChanged(object sender, EventArgs e)
        {
            UpdatedSelectedFolderItem();
        }

        private void UpdatedSelectedFolderItem()
        {
            // SelectedFolderItem is set before the callback runs, so the handler can read the new
            // item.
            SelectedFolderItem = FolderItems.SelectedItem;
            _callback.SelectedFolderChanged();
        }

        /// <summary>
        /// true shows the search results; false returns to the folder list, which also clears the
        /// search list.
        /// </summary>
        public void ShowSearchTab(bool value)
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

        /// <summary>
        /// Returns to the folders and clears the failed flag on both this view model and the search
        /// list.
        /// </summary>
        public void RemoveSearchResults()
        {
            ShowFolder();
            IsFailedSearch = false;
            SearchItemsViewModel.IsFailedSearch = false;
        }

        /// <summary>
        /// Constant false, with no setter.
        /// </summary>
        public bool IsServiceMode
        {
            get => false;
        }

        private bool _isFailedSearch;
        public bool IsFailedSearch
        {
            get => _isFailedSearch;
            set
            {
                if (_isFailedSearch == value)
                    return;

                _isFailedSearch = value;
                RaisePropertyChanged(() => (IsFailedSearch));
            }
        }

        /// <summary>
        /// When search is inactive, the result list is emptied and its count set to 0, and
        /// IsFailedSearch keeps its value. Otherwise the results are reloaded, and a reload that
        /// yields 0 items sets IsFailedSearch to true. Either way, the search list is shown
        /// afterwards.
        /// </summary>
        public void AddSearchResults()
        {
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

        /// <summary>
        /// The handler is moved off the outgoing list before the swap so that a hidden list cannot
        /// change SelectedFolderItem. When the list does not change, detaching first keeps one
        /// subscription instead of two.
        /// </summary>
        private void ShowFolder()
        {
            SearchItemsViewModel.ResetSearchResultList();
            FolderItems.SelectedItemChanged -= SelectedFolderItemChanged;
            FolderItems = BrowseItemsViewModel;
            FolderItems.SelectedItemChanged += SelectedFolderItemChanged;
        }

        /// <summary>
        /// Moves the handler the same way ShowFolder does, but keeps the existing results.
        /// </summary>
        private void ShowSearch()
        {
            FolderItems.SelectedItemChanged -= SelectedFolderItemChanged;
            FolderItems = SearchItemsViewModel;
            FolderItems.SelectedItemChanged += SelectedFolderItemChanged;
        }

        /// <summary>
        /// Only the shown list still carries SelectedFolderItemChanged, because each swap detached
        /// it from the other list.
        /// </summary>
        public void Dispose()
        {
            _selectedFolderItem?.Dispose();
            FolderItems.SelectedItemChanged -= SelectedFolderItemChanged;
            _folderItems?.Dispose();
            SearchItemsViewModel?.Dispose();
            BrowseItemsViewModel?.Dispose();
            FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
            FolderTreeViewModel?.Dispose();
        }
    }
}
