/*
 * Lists the evaluation methods of the selected folder, one page at a time, for the save/open
 * dialog. Reload asks the folder model for the page described by the pagination and grid settings.
 * It then pushes the total count into the pagination and NumberOfItems, rebuilds the row view
 * models with Export and Remove actions, and finally runs the base reload. The constructor fixes
 * which grid columns show and sets the default sort to newest first.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class EvaluationMethodItemsForSaveOpenDialogViewModel : FolderItemsViewModelBase
    {
        private const string TitleName = "Evaluation methods";

        public override void Reload(bool keepPage)
        {
            // keepPage, page number, page size and sort direction all go to the query; the sort
            // direction is read from the grid, and the sort column is not an argument here.
            var requestedItems = FolderItemsModel.GetPagedEvaluationTemplateByFolderId(
                keepPage,
                PaginationViewModel.ShownPage,
                PaginationViewModel.PageSize,
                FolderItemsGridViewModel.IsAscending,
                SelectedFolderId);

            // The total count goes to both the pagination and NumberOfItems, and keepPage is
            // forwarded to the pagination as well.
            PaginationViewModel.SetTotalNumberOfItems(requestedItems.TotalCount, keepPage);
            NumberOfItems = requestedItems.TotalCount;
            BuildFolderItems(requestedItems);
            base.Reload(keepPage: keepPage);
        }

        internal void BuildFolderItems(EvaluationMethodItemsPagedList evaluationMethods)
        {
            // A fresh list replaces the previous one on every call, so rows from an earlier page
            // or folder never remain.
            FolderItems = new List<FolderItemViewModel>();

            foreach (EvaluationMethodBrowseData item in evaluationMethods.Entities)
            {
                FolderItemViewModel folderItem = FolderItemViewModel.CreateFolderItemViewModelForSaveOpenDialog(
                    item,
                    this.FolderPath);

                // The lambda captures this iteration's folderItem, so each row's Export exports
                // its own item; the Remove action instead binds the shared DeleteSelectedItem
                // method and holds no reference to the row.
                folderItem.AddAction(new ActionViewModel("Export", ActionType.Export,
                    new DelegateCommand((() => { FolderItemExporter.ExportToFile(folderItem); }))));

                folderItem.AddAction(new ActionViewModel("Remove", ActionType.Remove, new DelegateCommand(DeleteSelectedItem)));

                FolderItems.Add(folderItem);
            }
        }

        public EvaluationMethodItemsForSaveOpenDialogViewModel(AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo securityHandler,
            bool enableDoubleClickOpen)
            : base(assayManager, dialogService, progressService, securityHandler, enableDoubleClickOpen, null)
        {
            // Shown columns are name, modified on and modified by; status, type, version and extra
            // columns stay hidden, and the default order is by modification date, descending.
            Title = TitleName;
            InfoPanelViewModel = new InfoPanelViewModel("Item details");

            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.StatusVisible = false;
            FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItemsGridViewModel.ModifiedByVisible = true;
            FolderItemsGridViewModel.TypeVisible = false;
            FolderItemsGridViewModel.ShowExtraColumns = false;
            FolderItemsGridViewModel.VersionVisible = false;
            FolderItemsGridViewModel.SortColumn = PagedListSortColumn.ModifiedDate;
            FolderItemsGridViewModel.SortColumnName = "Modified date";
            FolderItemsGridViewModel.IsAscending = false;
        }
    }
}
