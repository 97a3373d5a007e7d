/*
 * Lists the runs of the selected folder page by page while a new evaluation is being built,
 * keeping the pinned runs in a shared CreateNewEvaluationSelection. Pinning a row, either through
 * grid multi-select or a row's own pin, adds it to the selection and unpinning removes it; after
 * each change or reload the grid's SelectedItemsInCurrentFolder is rebuilt from the selection and
 * the callback hears SelectedRunsChanged. Reload rebuilds row view models but reuses those already
 * in the selection, so pins survive paging. Double-clicking a row asks the callback whether to
 * open or to navigate to the evaluation method browser.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{

    public sealed class RunBrowseViewModel : FolderItemsViewModelBase, IFolderItemDeselectCallback
    {
        private readonly CreateNewEvaluationSelection _createNewEvaluationSelection;
        private const string TitleName = "Runs";

        private readonly IRunBrowseViewModelCallback _callback;
        private readonly GxPItemsMode _gxPItemsMode;

        public RunBrowseViewModel(CreateNewEvaluationSelection selection, 
            AssayManager assayManager, 
            IDialogService dialogService, 
            IProgressService progressService, 
            SolratoSessionInfo session, 
            IRunBrowseViewModelCallback callback, 
            GxPItemsMode gxPItemsMode, 
            FolderTreeViewModel folderTreeViewModel) : base(assayManager, dialogService, progressService, session, false, folderTreeViewModel)
        {
            _gxPItemsMode = gxPItemsMode;
            _createNewEvaluationSelection = selection;
            Title = TitleName;
            _callback = callback;
            // The version column is hidden and extra columns are off; name, instrument type, type,
            // status and modification columns are shown.
            FolderItemsGridViewModel = CreateRunItemsGridViewModel();
            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.InstrumentTypeVisible = true;
            FolderItemsGridViewModel.TypeVisible = true;
            FolderItemsGridViewModel.VersionVisible = false;
            FolderItemsGridViewModel.StatusVisible = true;
            FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItemsGridViewModel.ModifiedByVisible = true;
            FolderItemsGridViewModel.ShowExtraColumns = false;

            // Newest modification first by default.
            FolderItemsGridViewModel.SortColumn = PagedListSortColumn.ModifiedDate;
            FolderItemsGridViewModel.SortColumnName = "Modified On";
            FolderItemsGridViewModel.IsAscending = false;

            InfoPanelViewModel = new InfoPanelViewModel("Selected runs in order");
            SelectedEvaluationTemplateInfoPanelViewModel = new InfoPanelViewModel("Selected evaluation method");
        }

        private FolderItemsGridViewModel CreateRunItemsGridViewModel()
        {
            // Extended selection lets several rows be selected at once; double-click and delete
            // are routed to this class's handlers.
            return new FolderItemsGridViewModel(this, FolderItemsModel, RowSelectionMode.Extended, new DelegateCommand(HandleRunDataGridDoubleClickCommand), new DelegateCommand(this.DeleteSelectedItem));
        }

        public InfoPanelViewModel SelectedEvaluationTemplateInfoPanelViewModel { get; private set; }

        public override FolderItemViewModel SelectedItem
        {
            get { return SelectedFolderItem; }
            set
            {
                // Assigning the same item returns early, so no redundant notifications are raised.
                if (SelectedFolderItem == value)
                {
                    return;
                }
                SelectedFolderItem = value;
                FolderItemsGridViewModel.SelectedItemOriginalName = value != null ? value.Name : string.Empty;
                // The last folder id is kept when selection is cleared, since it is only updated
                // for a non-null item.
                if (SelectedFolderItem != null) LastSelectedItemFolderId = SelectedFolderItem.FolderId;
                RaisePropertyChanged(() => SelectedItem);
                DeleteSelected.RaiseCanExecuteChanged();
            }
        }

        protected override void SelectedItemChangedHandler()
        {
            SelectedItem = FolderItemsGridViewModel.SelectedItem;
        }

        /// <summary>
        /// While set, PinnedChanged still updates the selection but skips the grid refresh and
        /// callback; the handler below raises SelectedRunsChanged once after its loop.
        /// </summary>
        private bool _isHandlingSelectedItemsInCurrentFolderChanged;
        protected override void SelectedItemsInCurrentFolderChangedHandler()
        {
            // Grid selection changes are ignored while this view is not active.
            if (!IsActive)
            {
                return;
            }
            _isHandlingSelectedItemsInCurrentFolderChanged = true;
            foreach (var folderItem in FolderItems)
            {
                // Each row on the current page is pinned exactly when it is among the grid's
                // selected rows.
                folderItem.IsPinned = FolderItemsGridViewModel.SelectedItemsInCurrentFolder.Contains(folderItem);
            }

            // The info panel shows the shared selection's run list, not just the rows of this
            // page.
            InfoPanelViewModel.ReplaceSelectedItems(_createNewEvaluationSelection.SelectedRuns);
            _isHandlingSelectedItemsInCurrentFolderChanged = false;
            _callback.SelectedRunsChanged();
        }

        public void ClearSelectedItems()
        {
            _createNewEvaluationSelection.ClearSelectedRuns();
        }

        void IFolderItemDeselectCallback.IsPinnedChanged(FolderItemViewModel folderItem)
        {
            PinnedChanged(folderItem);
        }

        private void PinnedChanged(FolderItemViewModel folderItem)
        {
            // Acts only when a row's pin and its selection membership disagree, so notifications
            // for an already consistent row change nothing.
            if (folderItem.IsPinned && !_createNewEvaluationSelection.ContainsRun(folderItem))
            {
                // Before joining the selection the row is wired so deselecting reports here,
                // reordering is handled by the selection object, and pins show in the info panel.
                folderItem.DeselectCallback = this;
                folderItem.MoveOrderCallback = _createNewEvaluationSelection;
                folderItem.InfoPanelItemSettings.IsPinsVisible = true;
                _createNewEvaluationSelection.AddRunWithFolderCheck(folderItem);
                if (!_isHandlingSelectedItemsInCurrentFolderChanged)
                {
                    UpdateSelectedItemsInCurrentFolder();
                    _callback.SelectedRunsChanged();
                }
            }
            else if (!folderItem.IsPinned && _createNewEvaluationSelection.ContainsRun(folderItem))
            {
                _createNewEvaluationSelection.RemoveRun(folderItem);
                if (!_isHandlingSelectedItemsInCurrentFolderChanged)
                {
                    UpdateSelectedItemsInCurrentFolder();
                    _callback.SelectedRunsChanged();
                }

            }
        }

        public override void FolderChangeReload(bool keepPage)
        {
            base.FolderChangeReload(keepPage);
            // A reload that keeps the page leaves the selection alone.
            if (keepPage)
            {
                return;
            }
            // On a real folder change the selection is cleared, but only when this view is active
            // and the selection does not span several folders.
            if (!_createNewEvaluationSelection.IsMultipleFolderRunSelection && IsActive)
            {
                ClearSelectedItems();
            }
        }

        public override void Reload(bool keepPage)
        {
            // The query uses the current page, page size, sort direction, folder, service mode and
            // GxP mode.
            var runsPagedList = FolderItemsModel.GetPagedRunsByFolderId(keepPage, PaginationViewModel.ShownPage,
                PaginationViewModel.PageSize, FolderItemsGridViewModel.IsAscending, SelectedFolderId, IsServiceMode, _gxPItemsMode);

            PaginationViewModel.SetTotalNumberOfItems(runsPagedList.TotalCount, keepPage);
            NumberOfItems = runsPagedList.TotalCount;

            // Order matters: rows are built first so the grid selection can be matched against
            // them before the base reload runs.
            BuildFolderItems(runsPagedList);
            UpdateSelectedItemsInCurrentFolder();
            base.Reload(keepPage);
        }

        private void BuildFolderItems(RunItemsPagedList runs)
        {
            FolderItems = new List<FolderItemViewModel>();
            // True only for a user with the GxP administrator role and neither the GxP user nor
            // the GxP developer role.
            var isGxPAdministratorOnly = SecurityHandler.HasRole("SolratoGxPadministrator") && (!SecurityHandler.HasRole("SolratoGxPuser") && !SecurityHandler.HasRole("SolratoGxPdeveloper"));

            foreach (var folderItem in runs.Entities)
            {
                FolderItemViewModel folderItemViewModel = null;
                // Reuses the view model already held in the selection for this run id, keeping its
                // pin and order; if several match, the last one wins.
                foreach (var selectedFolderItem in _createNewEvaluationSelection.SelectedRuns)
                {
                    if (selectedFolderItem.Id == folderItem.RunId)
                    {
                        folderItemViewModel = selectedFolderItem;
                    }
                }

                if (folderItemViewModel == null)
                {
                    // A finished run counts as GxP unless the user is administrator-only; an
                    // ongoing run never does. The warning text names whichever of these two
                    // reasons applies.
                    var isGxPRun = folderItem.IsDone && !isGxPAdministratorOnly;

                    var warningDescription = !folderItem.IsDone
                        ? "Description cannot be changed during ongoing run"
                        : "Description cannot be changed by a GxP Administrator";

                    folderItemViewModel = FolderItemViewModel.CreateFolderItemViewModelForMultiItemInfoPanelWithPinsAndDynamicDescriptionEdit(folderItem, FolderPath,
                        new InfoPanelItemSettings(true, false), _createNewEvaluationSelection, this, isGxPRun, warningDescription, this);

                    // Actions are attached only to newly built rows; rows reused from the
                    // selection keep the actions they were built with.
                    if (IsServiceMode)
                    {
                        folderItemViewModel.AddAction(
                            new ServiceActionViewModel("Export blr",
                                new DelegateCommand(() => { FolderItemExporter.ExportToBlrFile(folderItemViewModel); }), IsServiceMode));
                    }
                    folderItemViewModel.AddAction(new ActionViewModel("Export", ActionType.Export,
                        new DelegateCommand(() => { FolderItemExporter.ExportToFile(folderItemViewModel); })));

                    folderItemViewModel.AddAction(new ActionViewModel("Remove", ActionType.Remove,
                                    new DelegateCommand(this.DeleteSelectedItem)));
                }
                FolderItems.Add(folderItemViewModel);
            }
        }

        public void UpdateSelectedItemsInCurrentFolder()
        {
            // Collects rows on this page that are in the shared selection; e.g. with runs A and C
            // selected and rows A, B, C shown, the grid gets A and C.
            var selectedFolderItems = new ObservableCollection<object>();
            foreach (var item in FolderItems)
            {
                if (_createNewEvaluationSelection.ContainsRun(item))
                {
                    selectedFolderItems.Add(item);
                }
            }
            FolderItemsGridViewModel.SelectedItemsInCurrentFolder = selectedFolderItems;
            RaisePropertyChanged(() => FolderItemsGridViewModel.SelectedItemsInCurrentFolder);
        }

        public void UpdateSelectedEvaluationTemplates(ObservableCollection<FolderItemViewModel> selectedRuns)
        {
            SelectedEvaluationTemplateInfoPanelViewModel.ReplaceSelectedItems(selectedRuns);
        }

        public override void DeleteSelectedItem()
        {
            // The run leaves the selection before the base class deletes it.
            _createNewEvaluationSelection.RemoveRun(SelectedItem);
            base.DeleteSelectedItem();
        }

        private void HandleRunDataGridDoubleClickCommand()
        {
            // The callback decides: open when it allows, otherwise go to the evaluation method
            // browser.
            if (_callback.CanOpen())
            {
                _callback.OpenRequested();
            }
            else
            {
                _callback.NavigateToEvaluationTemplateBrowserRequested();
            }
        }
    }
}
