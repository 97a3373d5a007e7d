/*
 * Lists the active published procedures in the selected folder, one page at a time, in a grid set
 * up for procedures. Each Reload asks the model for the current page using the pager's page, page
 * size and the grid's sort direction. It then updates the pager and item count, rebuilds the item
 * view models and hands over to the base reload. Procedure items are built with this view model as
 * their description-edit callback and shown with the fixed type text "Procedure".
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class PublishedItemsViewModel : FolderItemsViewModelBase
    {
        private const string TitleName = "Regulated procedures";

        public override void Reload(bool keepPage)
        {
            // The keepPage flag and the current pager values go to the model, so the page returned
            // matches what the pager will display.
            var publishedProcedurePagedList = FolderItemsModel.GetPagedActivePublishedProcedureByFolderId(keepPage, PaginationViewModel.ShownPage, PaginationViewModel.PageSize,
                                                                                                          FolderItemsGridViewModel.IsAscending, SelectedFolderId);

            PaginationViewModel.SetTotalNumberOfItems(publishedProcedurePagedList.TotalCount, keepPage);
            // This is the total across all pages, not the page size: with 45 procedures and a page
            // size of 20, it is 45 while Entities holds at most 20.
            NumberOfItems = publishedProcedurePagedList.TotalCount;

            BuildFolderItems(publishedProcedurePagedList);

            // The base reload runs last, after FolderItems has already been replaced with the new
            // page.
            base.Reload(keepPage);
        }

        private void BuildFolderItems(PublishedProcedureBrowseDataItemsPagedList publishedProcedures)
        {
            // A new list is created on every reload, so items from the previous page are dropped,
            // not merged.
            FolderItems = new List<FolderItemViewModel>();
            foreach (var procedure in publishedProcedures.Entities)
            {
                // Passing this registers the list as the edit callback, so any description change
                // made in edit mode is sent back here for approval.
                var item = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelAndDescriptionEdit(procedure, FolderPath, this);
                item.IsDescriptionReadOnly = true;
                // Fixes the Type column text to "Procedure" for every row, whatever type text the
                // wrapped item carries.
                item.SetHardType("Procedure");
                FolderItems.Add(item);
            }
        }

        public PublishedItemsViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo securityHandler,
                                       bool enableDoubleClickOpen)
            : base(assayManager, dialogService, progressService, securityHandler, enableDoubleClickOpen, null)
        {
            Title = TitleName;
            // The procedures use their own info panel with a fixed title, not the per-item
            // InfoPanelTitle.
            InfoPanelViewModel = new InfoPanelViewModel("Procedure details");

            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.PublishedProcedureVersionVisible = true;
            FolderItemsGridViewModel.CreatedByVisible = true;
            FolderItemsGridViewModel.EffectiveDateVisible = true;

            FolderItemsGridViewModel.InstrumentTypeVisible = false;
            FolderItemsGridViewModel.StatusVisible = false;
            FolderItemsGridViewModel.ModifiedOnVisible = false;
            FolderItemsGridViewModel.ModifiedByVisible = false;

            FolderItemsGridViewModel.TypeVisible = true;
            FolderItemsGridViewModel.ShowExtraColumns = false;
            FolderItemsGridViewModel.HideShowMoreColumns = true;
            FolderItemsGridViewModel.VersionVisible = false;

            // The default sort is by name ascending. Reload passes IsAscending to the model, so
            // the first page follows this order.
            FolderItemsGridViewModel.SortColumn = PagedListSortColumn.Name;
            FolderItemsGridViewModel.SortColumnName = "Name";
            FolderItemsGridViewModel.IsAscending = true;

            // With renaming off, the grid cannot change procedure names.
            FolderItemsGridViewModel.AllowRename = false;
        }
    }
}
