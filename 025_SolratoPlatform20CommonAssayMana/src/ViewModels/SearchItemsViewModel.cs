/*
 * Shows one page of search results, which can mix item types, in the folder items grid. Reload
 * returns early while SearchViewModel is null; otherwise it fetches a page and passes it to
 * BuildFolderItems. BuildFolderItems turns each result into a row whose description-edit rule and
 * actions depend on its type, and IsFailedSearch reports an empty result. Selecting a row fills in
 * its folder path by looking up the row's folder in the shared folder tree. ResetSearchResultList
 * empties the grid without a new search, and the Preview command opens the selected evaluation
 * method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels {
    public class SearchItemsViewModel : FolderItemsViewModelBase {
        private const string TitleName = "Search";
        private readonly FolderTreeViewModel _folderTreeViewModel;
        private bool _isFailedSearch;

        public SearchViewModel SearchViewModel { get; set; }

        public DelegateCommand PreviewCommand {
            get;
        }

        /// <summary>
        /// All found entities in the search result
        /// </summary>
        public List<IBrowseDataItem> FoundEntities { get; set; }

        public override FolderItemViewModel SelectedItem {
            get { return base.SelectedItem; }
            set {
                // The folder path is resolved when a row is selected, not while rows are built. A
                // folder id missing from the flattened tree gives an empty path, and without a
                // tree the path is left unchanged.
                if (value != null && _folderTreeViewModel != null) {
                    var folder = _folderTreeViewModel.GetFoldersFlattened.FirstOrDefault(f => f.FolderItem.FolderId == value.FolderId);
                    value.FolderPath = folder != null ? folder.GetFolderPath : "";
                }
                base.SelectedItem = value;
            }
        }

        public bool IsFailedSearch {
            get { return _isFailedSearch; }
            set {
                if (_isFailedSearch == value) {
                    return;
                }
                _isFailedSearch = value;

                RaisePropertyChanged(() => IsFailedSearch);
            }
        }

        public override void Reload(bool keepPage) {
            BusyMouseCursor.Show();

            if (SearchViewModel == null) {
                return; // do not reload if there is no search data
            }

            var searchResults = FolderItemsModel.GetPagedSearchResults(keepPage, PaginationViewModel.ShownPage, PaginationViewModel.PageSize,
                FolderItemsGridViewModel.IsAscending);

            // On a page change the previous total is kept and NumberOfItems is left alone; only a
            // fresh search takes the new TotalCount. IsFailedSearch still follows the TotalCount
            // of the page just fetched.
            if (keepPage) {
                PaginationViewModel.SetTotalNumberOfItems(PaginationViewModel.TotalNumberOfItems, true);
            }
            else {
                PaginationViewModel.SetTotalNumberOfItems(searchResults.TotalCount, false);
                NumberOfItems = searchResults.TotalCount;
            }

            BuildFolderItems(searchResults);
            IsFailedSearch = searchResults.TotalCount == 0;

            base.Reload(keepPage);
        }

        public void ResetSearchResultList() {
            // Clears the existing list in place and resets both counters to zero, then pushes the
            // empty list to the grid and notifies the view.
            FolderItems.Clear();
            NumberOfItems = FolderItems.Count;
            PaginationViewModel.SetTotalNumberOfItems(0, false);
            FolderItemsGridViewModel.SetFolderItems(FolderItems);
            RaisePropertyChanged(() => FolderItems);
        }

        private void BuildFolderItems(SearchResultsPagedList searchResults) {
            // A new list replaces the old rows. A null result leaves the list empty and also
            // leaves FoundEntities unchanged.
            FolderItems = new List<FolderItemViewModel>();
            if (searchResults == null) {
                return;
            }

            // The administrator rule here is to hold the administrator role without the GxP user
            // or developer role.
            var isGxPAdministrator = SecurityHandler.HasRole("SolratoGxPadministrator")
                                     && !SecurityHandler.HasRole("SolratoGxPuser")
                                     && !SecurityHandler.HasRole("SolratoGxPdeveloper");

            FoundEntities = searchResults.Entities;
            foreach (var searchResult in FoundEntities) {
                FolderItemViewModel folderItem = null;

                // Run methods and evaluation methods are editable for everyone except that
                // administrator.
                if (searchResult is RunMethodBrowseData runMethod) {
                    folderItem = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEdit(runMethod, FolderPath, !isGxPAdministrator, "Description cannot be changed by a GxP Administrator", this);
                }
                if (searchResult is RunBrowseData run) {
                    // A run is editable only when it is done and the user is not the
                    // administrator. The reason follows the run state: a done run can only be
                    // locked by the administrator rule, so it gets that message, and an ongoing
                    // run gets the ongoing-run message.
                    bool descriptionEditable = run.IsDone && !isGxPAdministrator;
                    string readOnlyReason = run.IsDone ? "Description cannot be changed by a GxP Administrator" : "Description cannot be changed during ongoing run";
                    folderItem = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEdit(run, FolderPath,
                        descriptionEditable, readOnlyReason, this);
                }
                if (searchResult is EvaluationBrowseData evaluation) {
                    // For evaluations, the read-only-version state wins in the reason text: a
                    // read-only version shown to an administrator gets "This evaluation is
                    // read-only". This factory variant also receives the evaluation's GxP flag.
                    bool descriptionEditable = !evaluation.IsReadOnlyVersion && !isGxPAdministrator;
                    string readOnlyReason = evaluation.IsReadOnlyVersion ? "This evaluation is read-only" : "Description cannot be changed by a GxP Administrator";
                    folderItem = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEditAndVersionComment(evaluation, FolderPath,
                        descriptionEditable, evaluation.IsGxPEvaluation, readOnlyReason, this);
                }
                if (searchResult is EvaluationMethodBrowseData evaluationMethod) {
                    folderItem = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEdit(evaluationMethod, FolderPath, !isGxPAdministrator, "Description cannot be changed by a GxP Administrator", this);
                }

                // A result of any other type is skipped with continue. Later results on the
                // page are still added.
                if (folderItem == null) {
                    continue;
                }

                AddActionsToFolderItemViewModel(folderItem, searchResult);
                FolderItems.Add(folderItem);
            }
        }

        /// <summary>
        /// Actions are added in a fixed order: Export blr for runs only, Export for all rows,
        /// Preview for evaluation methods only, then Remove for all rows.
        /// </summary>
        private void AddActionsToFolderItemViewModel(FolderItemViewModel item, IBrowseDataItem searchResult) {
            if (searchResult is RunBrowseData) {
                item.AddAction(new ServiceActionViewModel("Export blr", new DelegateCommand(() => FolderItemExporter.ExportToBlrFile(item)), IsServiceMode));
            }
            item.AddAction(new ActionViewModel("Export", ActionType.Export, new DelegateCommand(() => FolderItemExporter.ExportToFile(item))));
            if (searchResult is EvaluationMethodBrowseData) {
                // Every evaluation-method row shares the single PreviewCommand, which acts on
                // SelectedItem and not on the row that added it.
                item.AddAction(new ActionViewModel("Preview", ActionType.Preview, PreviewCommand));
            }
            item.AddAction(new ActionViewModel("Remove", ActionType.Remove, new DelegateCommand(DeleteSelectedItem)));
        }

        /// <summary>
        /// Defaults to single-row selection.
        /// </summary>
        public SearchItemsViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo securityHandler,
            bool enableDoubleClickOpen, SearchViewModel searchViewModel, FolderTreeViewModel folderTreeViewModel)
            : this(assayManager, dialogService, progressService, securityHandler, enableDoubleClickOpen, searchViewModel, folderTreeViewModel, RowSelectionMode.Single) {
        }

        public SearchItemsViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo securityHandler,
            bool enableDoubleClickOpen, SearchViewModel searchViewModel, FolderTreeViewModel folderTreeViewModel,
            RowSelectionMode rowSelectionMode)
            : base(assayManager, dialogService, progressService, securityHandler, enableDoubleClickOpen, rowSelectionMode, folderTreeViewModel) {
            SearchViewModel = searchViewModel;
            Title = TitleName;
            InfoPanelViewModel = new InfoPanelViewModel("Item details");
            _folderTreeViewModel = folderTreeViewModel;
            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.InstrumentTypeVisible = true;
            FolderItemsGridViewModel.StatusVisible = false;
            FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItemsGridViewModel.ModifiedByVisible = true;
            FolderItemsGridViewModel.TypeVisible = true;
            FolderItemsGridViewModel.ShowExtraColumns = false;
            FolderItemsGridViewModel.IsAscending = false;
            // The version column appears only for users with a GxP role.
            FolderItemsGridViewModel.VersionVisible = securityHandler.User.HasGxPRole;
            // Reads searchViewModel directly, so this constructor needs a non-null search model,
            // even though Reload allows SearchViewModel to be null later.
            IsServiceMode = searchViewModel.IsServiceMode;

            PreviewCommand = new DelegateCommand(PreviewEvaluationTemplate);
        }

        /// <summary>
        /// Does nothing when no row is selected.
        /// </summary>
        private void PreviewEvaluationTemplate() {
            if (SelectedItem == null) {
                return;
            }
            AssayManager.OpenFolderItem(SelectedItem.BrowseDataItem);
        }
    }
}
