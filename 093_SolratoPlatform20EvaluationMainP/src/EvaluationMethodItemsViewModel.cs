/*
 * Shows a paged grid of evaluation methods in the selected folder and ties its selection to a
 * shared CreateNewEvaluationSelection. The constructor sets up the columns and sorts by
 * modification date, newest first. Reload fetches one page and rebuilds the row view models,
 * reusing any that are already in SelectedItems, then restores the selection. SelectedItem reads
 * from and writes to the shared selection, and SelectItemInView pushes that choice into the grid,
 * the pin state and the last-used folder. A double-click goes to the selection callback, and each
 * row carries actions to save as predefined, export, preview and remove.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Evaluation.MainBusiness.Models;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public class EvaluationMethodItemsViewModel : FolderItemsViewModelBase
    {
        private const string TitleName = "Evaluation methods";

        private readonly IEvaluationMethodSelectionCallback _evaluationMethodSelectionCallback;
        private readonly PredefinedMethodFileSaver _methodSaver;
        private readonly CreateNewEvaluationSelection _selection;
        /// <summary>
        /// Rows kept across reloads. BuildFolderItems reuses the row object whose Id matches an
        /// entry here, so later Contains checks find it again.
        /// </summary>
        private ObservableCollection<FolderItemViewModel> _selectedItems = new ObservableCollection<FolderItemViewModel>();

        public EvaluationMethodItemsViewModel(CreateNewEvaluationSelection selection,
            AssayManager assayManager, IDialogService dialogService, IProgressService progressService,
            SolratoSessionInfo session, bool enableDoubleClickOpen, 
            IEvaluationMethodSelectionCallback evaluationMethodSelectionCallback, PredefinedMethodFileSaver methodSaver,
            FolderTreeViewModel folderTreeViewModel) : base(assayManager, dialogService, progressService, session, enableDoubleClickOpen, folderTreeViewModel)
        {
            _selection = selection;
            _evaluationMethodSelectionCallback = evaluationMethodSelectionCallback;
            _methodSaver = methodSaver;

            Title = TitleName;

            FolderItemsGridViewModel = CreateEvaluationTemplateItemsGridViewModel();
            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.TypeVisible = true;
            FolderItemsGridViewModel.VersionVisible = false;
            FolderItemsGridViewModel.StatusVisible = false;
            FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItemsGridViewModel.ModifiedByVisible = true;

            FolderItemsGridViewModel.ShowExtraColumns = false;
            // Sorting descending by modification date puts the most recently changed method on the
            // first page.
            FolderItemsGridViewModel.SortColumn = PagedListSortColumn.ModifiedDate;
            FolderItemsGridViewModel.SortColumnName = "Date modified";
            FolderItemsGridViewModel.IsAscending = false;
            PreviewCommand = new DelegateCommand(PreviewEvaluationTemplate);
        }

        private void PreviewEvaluationTemplate()
        {
            // The getter reads the shared selection, which can be empty or hold a method that is
            // not a FolderItemViewModel, so this check can see null.
            if (SelectedItem == null)
            {
                return;
            }
            AssayManager.OpenFolderItem(SelectedItem.BrowseDataItem);
        }

        public DelegateCommand PreviewCommand { get; private set; }

        public override void Reload(bool keepPage)
        {
            // The page query uses the current page, the page size and the sort direction. Totals
            // are set before the rows are built, and the selection is restored before base.Reload
            // runs.
            var evalMethods = FolderItemsModel.GetPagedEvaluationTemplateByFolderId(keepPage, PaginationViewModel.ShownPage, PaginationViewModel.PageSize, FolderItemsGridViewModel.IsAscending, SelectedFolderId);
            PaginationViewModel.SetTotalNumberOfItems(evalMethods.TotalCount, keepPage);
            NumberOfItems = evalMethods.TotalCount;
            BuildFolderItems(evalMethods);

            // This must come after BuildFolderItems, because it matches against the row objects of
            // the page just built.
            UpdateSelectedEvaluationTemplateInCurrentFolder();
            base.Reload(keepPage);
        }

        private void BuildFolderItems(EvaluationMethodItemsPagedList evalMethods)
        {
            FolderItems = new List<FolderItemViewModel>();
            // True only for a user who has the administrator role and neither the user role nor
            // the developer role. The negated value is passed to the row factory together with the
            // message about description changes.
            var pinServiceOnly = SecurityHandler.HasRole("SolratoGxPadministrator") &&
                              !SecurityHandler.HasRole("SolratoGxPuser") &&
                              !SecurityHandler.HasRole("SolratoGxPdeveloper");

            foreach (var itemViewModel in evalMethods.Entities.Select(method => method))
            {
                // LastOrDefault takes the latest entry if SelectedItems holds more than one row
                // with this Id. A new row is built only when none matches.
                var folderItem = (from v in SelectedItems where v.Id == itemViewModel.EvaluationMethodId select v).LastOrDefault();
                if (folderItem == null)
                {
                    folderItem = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelWithPinsAndDynamicDescriptionEdit(itemViewModel, FolderPath, !pinServiceOnly, "Description cannot be changed by a GxP Administrator", this);
                    // The lambdas capture folderItem, which is declared inside the loop, so each
                    // action works on its own row. The save action is a service action that
                    // depends on IsServiceMode.
                    folderItem.AddAction(new ServiceActionViewModel("Save as predefined",
                                                    new DelegateCommand(new Action(() => SaveAsPredefined(folderItem))),
                                                    IsServiceMode));

                    folderItem.AddAction(new ActionViewModel("Export", ActionType.Export,
                        new DelegateCommand(new Action(() => FolderItemExporter.ExportToFile(folderItem)))));
                    folderItem.AddAction(new ActionViewModel("Preview", ActionType.Preview, PreviewCommand));
                    // Unlike Export and Save, Remove is bound to DeleteSelectedItem rather than to
                    // this particular row.
                    folderItem.AddAction(new ActionViewModel("Remove", ActionType.Remove,
                        new DelegateCommand(DeleteSelectedItem)));
                }
                FolderItems.Add(folderItem);
            }
        }

        private void SaveAsPredefined(FolderItemViewModel folderItem)
        {
             // The saver gets the row's Id, name and description, and nothing else from the row.
             _methodSaver.SaveMethodFile(folderItem.Id, folderItem.Name, folderItem.Description);
        }

        private void UpdateSelectedEvaluationTemplateInCurrentFolder()
        {
            // Each match runs the SelectedItem setter. For a non-null row, that setter can clear
            // SelectedItems through SelectItemInView, so later rows in the loop may no longer
            // match.
            foreach (var folderItem in FolderItems)
            {
                if (SelectedItems.Contains(folderItem))
                {
                    SelectedItem = folderItem;
                }
            }
        }

        /// <summary>
        /// The getter is only a cast of the shared selection and returns null when nothing is
        /// selected or the selection is of another type.
        /// </summary>
        public override FolderItemViewModel SelectedItem
        {
            get
            {
                return _selection.SelectedMethod as FolderItemViewModel;
            }

            set
            {
                // The check compares with SelectedFolderItem rather than with the getter, so
                // reselecting the row already shown changes neither the shared selection nor the
                // view.
                if (SelectedFolderItem == value)
                {
                    return;
                }
                if (value == null)
                {
                    _selection.DeselectMethod();
                }
                else
                {
                    // Any non-null value is registered in the shared selection as a user-defined
                    // method.
                    _selection.SelectUserDefined(value);
                }

                SelectItemInView(value);
            }
        }

        /// <summary>
        /// Syncs the view to the shared selection after it changed elsewhere, without writing back
        /// to the selection.
        /// </summary>
        internal void UpdateFromSelection()
        {
            SelectItemInView(_selection.SelectedMethod as FolderItemViewModel);
        }

        private void SelectItemInView(FolderItemViewModel value)
        {
            if (value != null)
            {
                // The list is copied before clearing so that each removed row can still be
                // unpinned. This runs only for a non-null value, so deselecting leaves the kept
                // rows and their pins as they were.
                var selectedItems = SelectedItems.ToList();
                SelectedItems.Clear();
                foreach (var folderItem in selectedItems)
                {
                    folderItem.IsPinned = false;
                }
            }

            SelectedFolderItem = value;
            FolderItemsGridViewModel.SelectedItem = value;
            // With no selection the grid gets an empty original name, not null.
            FolderItemsGridViewModel.SelectedItemOriginalName = value != null ? value.Name : string.Empty;
            if (SelectedFolderItem != null && !SelectedFolderItem.IsPinned)
            {
                SelectedFolderItem.IsPinned = true;
            }

            if (SelectedFolderItem != null)
            {
                // The folder is remembered only for a real selection, and a deselect keeps the
                // previous value.
                LastSelectedItemFolderId = SelectedFolderItem.FolderId;
            }

            RaiseSelectedItemPropertyChanged();
        }

        private void RaiseSelectedItemPropertyChanged()
        {
            RaisePropertyChanged(() => SelectedItem);
            // Whether DeleteSelected can run depends on the selection, so its CanExecute is
            // queried again.
            DeleteSelected.RaiseCanExecuteChanged();
        }

        public ObservableCollection<FolderItemViewModel> SelectedItems
        {
            get => _selectedItems;
            internal set
            {
                // ObservableCollection does not override Equals, so this is a reference check:
                // assigning the same instance raises no notification.
                if (_selectedItems.Equals(value))
                {
                    return;
                }

                _selectedItems = value;
                RaisePropertyChanged(() => SelectedItems);
            }
        }

        private FolderItemsGridViewModel CreateEvaluationTemplateItemsGridViewModel()
        {
            var doubleClickCommand = new DelegateCommand(HandleEvaluationMethodDataGridDoubleClickCommand);
            var deleteCommand = new DelegateCommand(DeleteSelectedItem);
            // Extended selection lets the user select several rows in the grid at once.
            return new FolderItemsGridViewModel(this, FolderItemsModel, RowSelectionMode.Extended,
                doubleClickCommand, deleteCommand);
        }

        private void HandleEvaluationMethodDataGridDoubleClickCommand()
        {
            // The double-click does not pass which row was clicked; the callback works from the
            // shared selection.
            _evaluationMethodSelectionCallback.OpenMethodRequested();
        }
    }
}
