/*
 * Lists the runs of the selected folder one page at a time and lets the user pin several of them
 * into a shared CreateNewEvaluationSelection, which keeps them in order for a new evaluation. Pin
 * state, the grid's multi-row selection and the "Selected runs in order" info panel are kept in
 * step. A grid selection change sets IsPinned on every row. A pin change from a row or the info
 * panel adds or removes the run and then re-syncs the grid. A flag stops the pin path from
 * re-syncing while the grid handler is still looping. Reload fetches a page and rebuilds the rows,
 * reusing the view models of runs already in the selection so that pins survive paging and folder
 * changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public sealed class RunBrowseViewModel : FolderItemsViewModelBase, IFolderItemDeselectCallback
    {
        private readonly CreateNewEvaluationSelection _createNewEvaluationSelection;
        private const string TitleName = "Runs";
        private readonly IRunBrowseViewModelCallback _callback;
        private readonly GxPItemsMode _gxPItemsMode;
        /// <summary>
        /// True only while SelectedItemsInCurrentFolderChangedHandler is setting IsPinned on each
        /// row. PinnedChanged checks it and then skips re-syncing the grid and raising
        /// SelectedRunsChanged mid-loop, because the handler does both once at the end.
        /// </summary>
        private bool _isHandlingSelectedItemsInCurrentFolderChanged;

        public RunBrowseViewModel(CreateNewEvaluationSelection selection, AssayManager assayManager, IDialogService dialogService,
                                  IProgressService progressService, SolratoSessionInfo securityHandler, IRunBrowseViewModelCallback callback, GxPItemsMode gxPItemsMode,
                                  FolderTreeViewModel folderTreeViewModel) :
            base(assayManager, dialogService, progressService, securityHandler, false, folderTreeViewModel)
        {
            _gxPItemsMode = gxPItemsMode;
            _createNewEvaluationSelection = selection;
            Title = TitleName;
            _callback = callback;
            // The grid uses Extended row selection so several runs can be chosen at once.
            // Double-click and remove are routed back to this class.
            FolderItemsGridViewModel = CreateRunItemsGridViewModel();
            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.InstrumentTypeVisible = true;
            FolderItemsGridViewModel.StatusVisible = true;
            FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItemsGridViewModel.ModifiedByVisible = true;
            FolderItemsGridViewModel.TypeVisible = true;
            FolderItemsGridViewModel.ShowExtraColumns = false;
            FolderItemsGridViewModel.VersionVisible = false;
            // The default order puts the most recently modified run first.
            FolderItemsGridViewModel.SortColumn = PagedListSortColumn.ModifiedDate;
            FolderItemsGridViewModel.SortColumnName = "Modified On";
            FolderItemsGridViewModel.IsAscending = false;
            InfoPanelViewModel = new InfoPanelViewModel("Selected runs in order");
            SelectedEvaluationTemplateInfoPanelViewModel = new InfoPanelViewModel("Selected evaluation method");
        }

        private FolderItemsGridViewModel CreateRunItemsGridViewModel()
        {
            var openItemCommand = new DelegateCommand(HandleRunDataGridDoubleClickCommand);
            var removeItemCommand = new DelegateCommand(DeleteSelectedItem);
            return new FolderItemsGridViewModel(this, FolderItemsModel, RowSelectionMode.Extended, openItemCommand, removeItemCommand);
        }

        public InfoPanelViewModel SelectedEvaluationTemplateInfoPanelViewModel { get; private set; }

        public override FolderItemViewModel SelectedItem
        {
            get { return SelectedFolderItem; }

            set
            {
                // Ignoring an unchanged value prevents repeated notifications when the grid pushes
                // back the item it already holds.
                if (SelectedFolderItem == value)
                {
                    return;
                }

                SelectedFolderItem = value;
                // A null selection stores an empty string as the original name.
                FolderItemsGridViewModel.SelectedItemOriginalName = value != null ? value.Name : string.Empty;

                if (SelectedFolderItem != null)
                {
                    // Only set for a non-null item, so clearing the selection keeps the folder of
                    // the last run that was selected.
                    LastSelectedItemFolderId = SelectedFolderItem.FolderId;
                }

                RaisePropertyChanged(() => SelectedItem);
                // The Delete command depends on SelectedItem, so its enabled state is refreshed
                // after every change.
                DeleteSelected.RaiseCanExecuteChanged();
            }
        }

        protected override void SelectedItemChangedHandler()
        {
            SelectedItem = FolderItemsGridViewModel.SelectedItem;
        }

        protected override void SelectedItemsInCurrentFolderChangedHandler()
        {
            // An inactive view ignores grid selection changes, so its pins and the shared
            // selection are left untouched.
            if (!IsActive)
            {
                return;
            }

            _isHandlingSelectedItemsInCurrentFolderChanged = true;

            foreach (FolderItemViewModel folderItem in FolderItems)
            {
                // The pin state mirrors the grid. For example, with rows A, B and C and the grid
                // holding A and C, A and C end up pinned and B unpinned. Each change passes
                // through PinnedChanged, which updates the selection.
                folderItem.IsPinned = FolderItemsGridViewModel.SelectedItemsInCurrentFolder.Contains(folderItem);
            }

            // The info panel is refreshed once from the selection's ordered run list after all
            // pins are applied. The flag is cleared before the single SelectedRunsChanged
            // notification.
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
            // A run is added only when it is pinned and not yet in the selection, and removed only
            // when it is unpinned and still present, so repeated notifications with no change do
            // nothing.
            if (folderItem.IsPinned && !_createNewEvaluationSelection.ContainsRun(folderItem))
            {
                // Wiring the row back to this view model and to the selection lets later unpinning
                // or reordering from the info panel reach the right handlers.
                folderItem.DeselectCallback = this;
                folderItem.MoveOrderCallback = _createNewEvaluationSelection;
                folderItem.InfoPanelItemSettings.IsPinsVisible = true;
                _createNewEvaluationSelection.AddRunWithFolderCheck(folderItem);

                // Outside the grid handler, the grid's selection is rebuilt from the selection and
                // listeners are notified here. Inside it, the handler does both after its loop.
                if (!_isHandlingSelectedItemsInCurrentFolderChanged)
                {
                    UpdateSelectedItemsInCurrentfolder();
                    _callback.SelectedRunsChanged();
                }
            }
            else if (!folderItem.IsPinned && _createNewEvaluationSelection.ContainsRun(folderItem))
            {
                _createNewEvaluationSelection.RemoveRun(folderItem);

                if (_isHandlingSelectedItemsInCurrentFolderChanged)
                {
                    return;
                }

                UpdateSelectedItemsInCurrentfolder();
                _callback.SelectedRunsChanged();
            }
        }

        public override void FolderChangeReload(bool keepPage)
        {
            base.FolderChangeReload(keepPage);

            // Keeping the page also keeps the selected runs. Only a real folder switch can clear
            // them.
            if (keepPage)
            {
                return;
            }

            // Switching folders clears the pinned runs unless the selection allows runs from
            // several folders, and only while this view is active.
            if (!_createNewEvaluationSelection.IsMultipleFolderRunSelection && IsActive)
            {
                ClearSelectedItems();
            }
        }

        public override void Reload(bool keepPage)
        {
            // One page is requested using the pager's page and size, the grid's sort direction,
            // the current folder, service mode and the GxP items mode.
            RunItemsPagedList runs = FolderItemsModel.GetPagedRunsByFolderId(keepPage, PaginationViewModel.ShownPage, PaginationViewModel.PageSize,
                                                                             FolderItemsGridViewModel.IsAscending, SelectedFolderId, IsServiceMode, _gxPItemsMode);
            PaginationViewModel.SetTotalNumberOfItems(runs.TotalCount, keepPage);
            NumberOfItems = runs.TotalCount;
            // The rows must be built before the grid selection is synced, because
            // UpdateSelectedItemsInCurrentfolder reads FolderItems. The base reload runs last.
            BuildFolderItems(runs);
            UpdateSelectedItemsInCurrentfolder();
            base.Reload(keepPage);
        }

        private void BuildFolderItems(RunItemsPagedList runs)
        {
            FolderItems = new List<FolderItemViewModel>();
            // Counts as a GxP administrator only if the user has the administrator role and
            // neither the user nor the developer role. For example, administrator plus user gives
            // false.
            bool isGxPAdmin = SecurityHandler.HasRole("SolratoGxPadministrator") && !SecurityHandler.HasRole("SolratoGxPuser") &&
                              !SecurityHandler.HasRole("SolratoGxPdeveloper");

            foreach (RunBrowseData run in runs.Entities)
            {
                FolderItemViewModel folderItem = null;

                // Reuses the selected run's existing view model so that its pin, callbacks and
                // identity carry over to the new page and ContainsRun still matches it. The loop
                // does not break, so if several selected runs share the id, the last one is used.
                foreach (FolderItemViewModel selectedRun in _createNewEvaluationSelection.SelectedRuns)
                {
                    if (selectedRun.Id == run.RunId)
                    {
                        folderItem = selectedRun;
                    }
                }

                if (folderItem != null)
                {
                    FolderItems.Add(folderItem);
                    continue;
                }

                // Descriptions of unfinished runs are always locked; finished ones are editable
                // by anyone but a GxP administrator (the flag is passed as descriptionCanBeEdited).
                bool isGxPEditFieldsLocked = run.IsDone && !isGxPAdmin;
                // The tooltip text is chosen only by whether the run is done.
                string gxPDescriptionLockedTooltip = !run.IsDone ? "Description cannot be changed during ongoing run" : "Description cannot be changed by a GxP Administrator";

                folderItem = FolderItemViewModel.CreateFolderItemViewModelForMultiItemInfoPanelWithPinsAndDynamicDescriptionEdit
                    (
                        run,
                        FolderPath,
                        new InfoPanelItemSettings(isPinsVisible: true, isVersionCommentVisible: false),
                        _createNewEvaluationSelection,
                        this,
                        isGxPEditFieldsLocked,
                        gxPDescriptionLockedTooltip,
                        this
                    );

                // The export lambdas capture this row's view model. The blr export is created with
                // IsServiceMode.
                folderItem.AddAction(new ServiceActionViewModel("Export blr", new DelegateCommand(() => FolderItemExporter.ExportToBlrFile(folderItem)), IsServiceMode));
                folderItem.AddAction(new ActionViewModel("Export", ActionType.Export, new DelegateCommand(() => FolderItemExporter.ExportToFile(folderItem))));
                // Remove goes through DeleteSelectedItem, which acts on SelectedItem rather than
                // on the row that owns the action.
                folderItem.AddAction(new ActionViewModel("Remove", ActionType.Remove, new DelegateCommand(DeleteSelectedItem)));

                FolderItems.Add(folderItem);
            }
        }

        public void UpdateSelectedItemsInCurrentfolder()
        {
            // Collects the rows of the current page that are in the shared selection. Runs pinned
            // on other pages or folders are left out because they are not in FolderItems.
            var selectedRuns = new ObservableCollection<object>();

            foreach (FolderItemViewModel run in FolderItems)
            {
                if (_createNewEvaluationSelection.ContainsRun(run))
                {
                    selectedRuns.Add(run);
                }
            }

            // A new collection is assigned rather than the existing one mutated, so the grid
            // receives a fresh selection set.
            FolderItemsGridViewModel.SelectedItemsInCurrentFolder = selectedRuns;
            RaisePropertyChanged(() => FolderItemsGridViewModel.SelectedItemsInCurrentFolder);
        }

        public void UpdateSelectedEvaluationTemplates(ObservableCollection<FolderItemViewModel> selectedRuns)
        {
            // Replaces the contents of the second info panel with whatever collection the caller
            // passes.
            SelectedEvaluationTemplateInfoPanelViewModel.ReplaceSelectedItems(selectedRuns);
        }

        public override void DeleteSelectedItem()
        {
            // The run is removed from the evaluation selection before the base delete, so a
            // deleted run does not stay pinned.
            _createNewEvaluationSelection.RemoveRun(SelectedItem);
            base.DeleteSelectedItem();
        }

        private void HandleRunDataGridDoubleClickCommand()
        {
            // Double-click opens the evaluation if the callback allows it; otherwise it sends the
            // user to the evaluation template browser.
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
