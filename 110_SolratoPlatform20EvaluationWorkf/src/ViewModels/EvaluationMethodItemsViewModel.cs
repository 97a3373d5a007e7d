/*
 * Lists the evaluation methods of the selected folder, one page at a time, in a grid, and mirrors
 * the row selection into a shared CreateNewEvaluationSelection. Reload fetches a page, updates
 * pagination and the item count, rebuilds the rows, then restores the selection. When rows are
 * rebuilt, view models already in SelectedItems are reused. The SelectedItem property reads from
 * and writes to the shared selection, and SelectItemInView keeps the grid, pinning and
 * notifications in step. A double-click on a row is passed to the selection callback.
 */
using System.Linq;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;

    using Common.AssayManagement.Business;
    using Common.AssayManagement.Business.AssayManager;
    using Common.AssayManagement.Enums;
    using Common.AssayManagement.Models;
    using Common.AssayManagement.Models.BrowseData;
    using Common.AssayManagement.ViewModels;
    using Common.Commands;
    using Common.DialogService;
    using Common.Services;
    using Common.SecurityManagement;

    using Models;

    public class EvaluationMethodItemsViewModel : FolderItemsViewModelBase {
        private const string TitleName = "Evaluation methods";

        private readonly IEvaluationMethodSelectionCallback _evaluationMethodSelectionCallback;

        private readonly PredefinedMethodFileSaver _methodSaver;

        private readonly CreateNewEvaluationSelection _selection;

        private ObservableCollection<FolderItemViewModel> _selectedItems =
            new ObservableCollection<FolderItemViewModel>();

        /// <summary>
        /// Grid columns are set after the grid exists, and the initial sort is by modified date,
        /// newest first.
        /// </summary>
        public EvaluationMethodItemsViewModel(
                CreateNewEvaluationSelection selection,
                AssayManager assayManager,
                IDialogService dialogService,
                IProgressService progressService,
                SolratoSessionInfo securityHandler,
                bool enableDoubleClickOpen,
                IEvaluationMethodSelectionCallback evaluationMethodSelectionCallback,
                PredefinedMethodFileSaver methodSaver,
                FolderTreeViewModel folderTreeViewModel) :
            base(assayManager, dialogService, progressService, securityHandler, enableDoubleClickOpen, folderTreeViewModel) {
            _selection = selection;
            _evaluationMethodSelectionCallback = evaluationMethodSelectionCallback;
            _methodSaver = methodSaver;

            Title = TitleName;

            FolderItemsGridViewModel = CreateEvaluationTemplateItemsGridViewModel();

            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.StatusVisible = false;
            FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItemsGridViewModel.ModifiedByVisible = true;
            FolderItemsGridViewModel.TypeVisible = true;
            FolderItemsGridViewModel.ShowExtraColumns = false;
            FolderItemsGridViewModel.VersionVisible = false;

            FolderItemsGridViewModel.SortColumn = PagedListSortColumn.ModifiedDate;
            FolderItemsGridViewModel.SortColumnName = "Date modified";
            FolderItemsGridViewModel.IsAscending = false;
            PreviewCommand = new DelegateCommand(PreviewEvaluationTemplate);
        }

        private void PreviewEvaluationTemplate() {
            if (this.SelectedItem == null) {
                return;
            }
            AssayManager.OpenFolderItem(this.SelectedItem.BrowseDataItem);
        }

        public DelegateCommand PreviewCommand { get; private set; }

        /// <summary>
        /// Order matters: the rows must be rebuilt before the selection is restored, so that
        /// SelectedItem points at an object in the new FolderItems list.
        /// </summary>
        public override void Reload(bool keepPage) {
            var evalMethods = this.FolderItemsModel.GetPagedEvaluationTemplateByFolderId(
                keepPage,
                this.PaginationViewModel.ShownPage,
                this.PaginationViewModel.PageSize,
                this.FolderItemsGridViewModel.IsAscending,
                this.SelectedFolderId);

            this.PaginationViewModel.SetTotalNumberOfItems(
                evalMethods.TotalCount,
                keepPage);

            this.NumberOfItems = evalMethods.TotalCount;

            this.BuildFolderItems(evalMethods);
            this.UpdateSelectedEvaluationTemplateInCurrentFolder();

            base.Reload(keepPage);
        }

        private void BuildFolderItems(EvaluationMethodItemsPagedList evalMethods) {
            base.FolderItems = new List<FolderItemViewModel>();
            // Descriptions are read-only only for a pure GxP administrator. For example, a user
            // with both the administrator and developer roles gets readOnly false and can edit
            // descriptions.
            var readOnly = this.SecurityHandler.HasRole("SolratoGxPadministrator") && !this.SecurityHandler.HasRole("SolratoGxPuser") &&
                !this.SecurityHandler.HasRole("SolratoGxPdeveloper");
            foreach (EvaluationMethodBrowseData item in evalMethods.Entities) {
                FolderItemViewModel folderItem = null;
                // A row already in SelectedItems with the same id is reused, and the last match
                // wins. Reused rows are not given actions again, so their action lists do not grow
                // on each reload.
                foreach (var viewModel in this.SelectedItems) {
                    if (viewModel.Id == item.EvaluationMethodId) {
                        folderItem = viewModel;
                    }
                }

                if (folderItem == null) {
                    // folderItem is declared inside the loop body, so each action lambda below
                    // captures its own row.
                    folderItem = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelWithPinsAndDynamicDescriptionEdit(item, FolderPath, !readOnly, "Description cannot be changed by a GxP Administrator", this);

                    folderItem.AddAction(new ServiceActionViewModel("Save as predefined", new DelegateCommand(
                        () => { SaveAsPredefined(folderItem); }),
                        IsServiceMode));

                    folderItem.AddAction(new ActionViewModel(
                        "Export",
                        ActionType.Export,
                        new DelegateCommand(() => { FolderItemExporter.ExportToFile(folderItem); })));

                    folderItem.AddAction(new ActionViewModel(
                        "Preview",
                        ActionType.Preview,
                        PreviewCommand));


                    // Remove runs the same DeleteSelectedItem routine as the grid's delete
                    // command, rather than a delegate bound to this row.
                    folderItem.AddAction(new ActionViewModel(
                        "Remove",
                        ActionType.Remove,
                        new DelegateCommand(this.DeleteSelectedItem)));
                }

                base.FolderItems.Add(folderItem);
            }
        }

        private void SaveAsPredefined(FolderItemViewModel folderItem) {
            _methodSaver.SaveMethodFile(folderItem.Id, folderItem.Description);
        }

        /// <summary>
        /// Each match is assigned through the SelectedItem setter. If several rows are in
        /// SelectedItems, the last one in FolderItems ends up selected.
        /// </summary>
        private void UpdateSelectedEvaluationTemplateInCurrentFolder() {
            foreach (FolderItemViewModel folderItem in base.FolderItems) {
                if (SelectedItems.Contains(folderItem)) {
                    this.SelectedItem = folderItem;
                }
            }
        }

        /// <summary>
        /// The getter reads the shared selection. The setter's guard compares against
        /// SelectedFolderItem, so reassigning the row already shown neither updates the shared
        /// selection nor raises notifications.
        /// </summary>
        public override FolderItemViewModel SelectedItem {
            get { return _selection.SelectedMethod as FolderItemViewModel; }
            set {
                if (ReferenceEquals(SelectedFolderItem, value))
                    return;

                if (value == null) {
                    _selection.DeselectMethod();
                }
                else {
                    // A non-null row is always recorded as a user-defined method.
                    _selection.SelectUserDefined(value);
                }

                SelectItemInView(value);
            }
        }

        /// <summary>
        /// Pushes the shared selection into the view without writing back to it. Use this when the
        /// selection was changed elsewhere.
        /// </summary>
        internal void UpdateFromSelection() {
            SelectItemInView(_selection.SelectedMethod as FolderItemViewModel);
        }

        /// <summary>
        /// Selecting a row clears SelectedItems and unpins the rows that were in it. Selecting null
        /// leaves the existing pins and SelectedItems untouched.
        /// </summary>
        private void SelectItemInView(FolderItemViewModel value) {

            if (value != null) {
                // A copy is taken before Clear so that the previously selected rows can still be
                // unpinned.
                var selection = SelectedItems.ToList();
                SelectedItems.Clear();

                foreach (var viewModel in selection) {
                    viewModel.IsPinned = false;
                }
            }

            SelectedFolderItem = value;
            FolderItemsGridViewModel.SelectedItem = value;
            // The original name is kept alongside the selected row, and it becomes empty when
            // nothing is selected.
            FolderItemsGridViewModel.SelectedItemOriginalName = value != null ? value.Name : string.Empty;
            if (SelectedFolderItem != null && !SelectedFolderItem.IsPinned) {
                SelectedFolderItem.IsPinned = true;
            }

            if (SelectedFolderItem != null) {
                // The last folder id is updated only for a real row, so deselecting keeps the
                // previous value.
                LastSelectedItemFolderId = SelectedFolderItem.FolderId;
            }

            RaiseSelectedItemPropertyChanged();
        }

        private void RaiseSelectedItemPropertyChanged() {
            RaisePropertyChanged(() => SelectedItem);
            // DeleteSelected must re-query whether it can run whenever the selection changes.
            base.DeleteSelected.RaiseCanExecuteChanged();
        }

        public ObservableCollection<FolderItemViewModel> SelectedItems {
            get => _selectedItems;
            internal set {
                // ObservableCollection does not override Equals, so this is a reference check.
                // Assigning the same instance raises no notification.
                if (_selectedItems.Equals(value))
                    return;

                _selectedItems = value;
                RaisePropertyChanged(() => SelectedItems);
            }
        }

        private FolderItemsGridViewModel CreateEvaluationTemplateItemsGridViewModel() {
            var doubleClickCommand = new DelegateCommand(HandleEvaluationMethodDataGridDoubleClickCommand);

            var deleteCommand = new DelegateCommand(this.DeleteSelectedItem);

            // Extended mode allows several rows to be selected at once. The grid's delete uses the
            // same DeleteSelectedItem routine as the per-row Remove action.
            return new FolderItemsGridViewModel(this, base.FolderItemsModel, RowSelectionMode.Extended, doubleClickCommand, deleteCommand);
        }

        private void HandleEvaluationMethodDataGridDoubleClickCommand() {
            // A double-click does not open the row here; it asks the callback to open the method.
            _evaluationMethodSelectionCallback.OpenMethodRequested();
        }
    }
}
