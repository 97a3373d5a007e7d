/*
 * Lists the method templates of one folder page by page. Each Reload asks FolderItemsModel for the
 * current page using the pagination state, sort direction, folder id and service mode. It then
 * updates the totals and rebuilds FolderItems as view models with export and remove actions, and
 * lets the base class hand them to the grid. The constructor sets the grid's visible columns and a
 * newest-modified-first sort.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class MethodItemsViewModel : FolderItemsViewModelBase
    {
        private const string TitleName = "Methods";

        public override void Reload(bool keepPage)
        {
            // keepPage goes both to the model and to the pagination panel, so the two agree on
            // which page is shown.
            var methodTemplates = FolderItemsModel.GetPagedMethodTemplateByFolderId(keepPage, PaginationViewModel.ShownPage, PaginationViewModel.PageSize, FolderItemsGridViewModel.IsAscending, SelectedFolderId, IsServiceMode);
            PaginationViewModel.SetTotalNumberOfItems(methodTemplates.TotalCount, keepPage);
            // The count is TotalCount across all pages, not the number of entities on this page.
            NumberOfItems = methodTemplates.TotalCount;
            BuildFolderItems(methodTemplates);
            base.Reload(keepPage);
        }

        private void BuildFolderItems(RunMethodItemsPagedList methods)
        {
            // A new list is built on each reload rather than the old one being cleared.
            FolderItems = new List<FolderItemViewModel>();  
            // Descriptions are locked only for users who hold the administrator role and neither
            // the user nor the developer role. Example: administrator only gives !(true && true &&
            // true) = false; administrator plus user gives !(true && false && …) = true; none of
            // the three roles gives true.
            var enableDescriptionChanges = !(SecurityHandler.HasRole("SolratoGxPadministrator") && !SecurityHandler.HasRole("SolratoGxPuser") && !SecurityHandler.HasRole("SolratoGxPdeveloper"));
            foreach (RunMethodBrowseData methodTemplateBrowseData in methods.Entities)
            {
                var folderItem = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEdit(
                    methodTemplateBrowseData, FolderPath, enableDescriptionChanges, "Description cannot be changed by a GxP Administrator", this);
                // Each lambda captures the folderItem of its own iteration, so each Export action
                // targets its own row.
                folderItem.AddAction(new ActionViewModel("Export", ActionType.Export, new DelegateCommand(() => { FolderItemExporter.ExportToFile(folderItem); })));
                // The extra action that exports the control method definition is added only in
                // service mode.
                if (IsServiceMode)
                {
                    folderItem.AddAction(new ServiceActionViewModel("Export method definition",
                        new DelegateCommand(() => { FolderItemExporter.ExportControlMethodDefinition(folderItem); }),
                        IsServiceMode));
                }
                // Remove runs DeleteSelectedItem, which acts on SelectedItem rather than on the
                // row that owns the action.
                folderItem.AddAction(new ActionViewModel("Remove", ActionType.Remove, new DelegateCommand(DeleteSelectedItem)));
                
                FolderItems.Add(folderItem);
            }
        }  
        
        /// <summary>
        /// Runs after the base constructor, so the grid already exists, and InfoPanelViewModel is
        /// assigned here before any selection can change.
        /// </summary>
        public MethodItemsViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo securityHandler,
            bool enableDoubleClickOpen, FolderTreeViewModel folderTreeViewModel) : base(assayManager, dialogService, progressService, securityHandler, enableDoubleClickOpen, folderTreeViewModel)
        {
            Title = TitleName;
            InfoPanelViewModel = new InfoPanelViewModel("Item details");
            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.StatusVisible = false;
            FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItemsGridViewModel.ModifiedByVisible = true;
            FolderItemsGridViewModel.TypeVisible = true;
            FolderItemsGridViewModel.ShowExtraColumns = false;
            FolderItemsGridViewModel.VersionVisible = false;
            // The default sort is by modified date, descending, so the most recently changed
            // methods come first.
            FolderItemsGridViewModel.SortColumn = Enums.PagedListSortColumn.ModifiedDate;
            FolderItemsGridViewModel.SortColumnName = "Date modified";
            FolderItemsGridViewModel.IsAscending = false;
        }
    }
}
