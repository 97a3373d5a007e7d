/*
 * Loads one page of runs for the selected folder and turns each run into a grid row with
 * description-edit rules and Export and Remove actions. Reload fetches the page using the
 * pagination and grid sort state, updates the item totals, rebuilds FolderItems and then hands
 * over to the base Reload. The constructor fixes the visible columns and sets a default sort by
 * modification date, newest first. It also stores the GxP mode that each fetch passes on.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels {
    public class RunItemsViewModel : FolderItemsViewModelBase {
        private const string TitleName = "Runs";
        private readonly GxPItemsMode _gxPItemsMode;

        public override void Reload(bool keepPage) {
            var items = FolderItemsModel.GetPagedRunsByFolderId(keepPage, PaginationViewModel.ShownPage, PaginationViewModel.PageSize,
                FolderItemsGridViewModel.IsAscending,
                SelectedFolderId, IsServiceMode, _gxPItemsMode);

            // keepPage goes to both the fetch and the pagination so that they agree on whether the
            // current page is kept. The total is set before the rows are rebuilt.
            PaginationViewModel.SetTotalNumberOfItems(items.TotalCount, keepPage);
            NumberOfItems = items.TotalCount;
            BuildFolderItems(items);

            base.Reload(keepPage);
        }

        /// <summary>
        /// FolderItems is replaced with a new list on every call, so rows from the previous page
        /// never remain.
        /// </summary>
        private void BuildFolderItems(RunItemsPagedList runs) {
            FolderItems = new List<FolderItemViewModel>();

            // A user counts as a GxP administrator only with the administrator role and neither
            // the GxP user nor the developer role. For example, administrator plus GxP user gives
            // false here.
            var isGxPAdministrator = SecurityHandler.HasRole("SolratoGxPadministrator")
                                     && !SecurityHandler.HasRole("SolratoGxPuser")
                                     && !SecurityHandler.HasRole("SolratoGxPdeveloper");

            foreach (var run in runs.Entities) {
                // Example: a finished run seen by a non-administrator is editable, while an
                // ongoing run, or any run seen by an administrator, is not. The reason text
                // depends on the role alone, so an administrator always gets the administrator
                // message, even for an ongoing run.
                var descriptionEditable = run.IsDone && !isGxPAdministrator;
                var readOnlyReason = isGxPAdministrator ? "Description cannot be changed by a GxP Administrator" : "Description cannot be changed during ongoing run";

                var folderItem = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEdit(run, FolderPath, descriptionEditable, readOnlyReason, this);

                // Each lambda captures this iteration's folderItem, so an export acts on its own
                // row. The blr export is given IsServiceMode along with its command.
                folderItem.AddAction(new ServiceActionViewModel("Export blr", new DelegateCommand(() => FolderItemExporter.ExportToBlrFile(folderItem)), IsServiceMode));
                folderItem.AddAction(new ActionViewModel("Export", ActionType.Export, new DelegateCommand(() => FolderItemExporter.ExportToFile(folderItem))));
                folderItem.AddAction(new ActionViewModel("Remove", ActionType.Remove, new DelegateCommand(DeleteSelectedItem)));

                FolderItems.Add(folderItem);
            }
        }

        public RunItemsViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo securityHandler,
            bool enableDoubleClickOpen, GxPItemsMode gxPItemsMode, FolderTreeViewModel folderTreeViewModel)
            : base(assayManager, dialogService, progressService, securityHandler, enableDoubleClickOpen, folderTreeViewModel) {
            _gxPItemsMode = gxPItemsMode;
            Title = TitleName;
            InfoPanelViewModel = new InfoPanelViewModel("Run details");
            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.InstrumentTypeVisible = true;
            FolderItemsGridViewModel.StatusVisible = true;
            FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItemsGridViewModel.ModifiedByVisible = true;
            FolderItemsGridViewModel.TypeVisible = true;
            FolderItemsGridViewModel.ShowExtraColumns = false;
            FolderItemsGridViewModel.VersionVisible = false;
            FolderItemsGridViewModel.SortColumn = PagedListSortColumn.ModifiedDate;
            FolderItemsGridViewModel.SortColumnName = "Date modified";
            FolderItemsGridViewModel.IsAscending = false;
        }
    }
}
