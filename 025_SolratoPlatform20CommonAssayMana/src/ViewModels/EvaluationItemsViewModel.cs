/*
 * Lists evaluations in a paged grid, either the contents of the selected folder or the stored
 * versions of one evaluation. Turning history mode on records the selected item's id, retitles the
 * info panel and switches the grid to versions. Reload then runs the matching query, updates
 * pagination and the item count, and rebuilds the rows before calling the base reload. Each row's
 * description editing depends on its read-only flag and the user's roles, and its actions depend
 * on the mode.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.AssayManagement.Enums;


namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
	public class EvaluationItemsViewModel: FolderItemsViewModelBase
	{
		/// <summary>
		/// Passed only to the folder query; the version-history query ignores it.
		/// </summary>
		private readonly GxPItemsMode _gxPItemsMode;
		/// <summary>
		/// Id of the evaluation whose versions are listed; Reload reads it in history mode, and it
		/// is Guid.Empty while history is off.
		/// </summary>
		private Guid _itemIdForHistory;
		private const string TitleName = "Evaluations";
		private const string InfoPanelHeading = "Selected evaluation";
		private const string InfoPanelHeadingShowVersionHistory = "Selected evaluation version";

		public override bool IsShowHistory
		{
			get => base.IsShowHistory;

			set
			{
				base.IsShowHistory = value;
				// Turning history on reads SelectedItem.Id, so an item must be selected at that
				// moment.
				_itemIdForHistory = value ? SelectedItem.Id : Guid.Empty;
				InfoPanelViewModel.InfoPanelTitle = value ? InfoPanelHeadingShowVersionHistory : InfoPanelHeading;
				FolderItemsGridViewModel.IsShowVersionHistory = value;
			}
		}

		public EvaluationItemsViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo securityHandler, bool enableDoubleClickOpen, GxPItemsMode gxPItemsMode, FolderTreeViewModel folderTreeViewModel)
			: base(assayManager, dialogService, progressService, securityHandler, enableDoubleClickOpen, folderTreeViewModel)
		{
			_gxPItemsMode = gxPItemsMode;
			Title = TitleName;
			InfoPanelViewModel = new InfoPanelViewModel(InfoPanelHeading);
			FolderItemsGridViewModel.NameVisible = true;
			FolderItemsGridViewModel.StatusVisible = false;
			FolderItemsGridViewModel.ModifiedOnVisible = true;
			FolderItemsGridViewModel.ModifiedByVisible = true;
			FolderItemsGridViewModel.TypeVisible = true;
			FolderItemsGridViewModel.ShowExtraColumns = false;
			// The version column appears only for users whose account has a GxP role.
			FolderItemsGridViewModel.VersionVisible = securityHandler.User.HasGxPRole;
			// The default order is newest modification first; SortColumnName is the label shown
			// for the sorted column.
			FolderItemsGridViewModel.SortColumn = PagedListSortColumn.ModifiedDate;
			FolderItemsGridViewModel.SortColumnName = "Date modified";
			FolderItemsGridViewModel.IsAscending = false;
		}

		public override void Reload(bool keepPage)
		{
			EvaluationItemsPagedList evaluationPagedList;
			if (IsShowHistory)
			{
				// The history query takes no sort direction or folder; it is keyed only by the
				// recorded evaluation id.
				evaluationPagedList = FolderItemsModel.GetPagedEvaluationVersions(keepPage, PaginationViewModel.ShownPage, PaginationViewModel.PageSize, _itemIdForHistory);
			}
			else
			{
				evaluationPagedList = FolderItemsModel.GetPagedEvaluationsByFolderId(
				keepPage,
				PaginationViewModel.ShownPage,
					PaginationViewModel.PageSize,
					FolderItemsGridViewModel.IsAscending,
				SelectedFolderId,
				IsServiceMode,
				_gxPItemsMode);
			}

			// Pagination gets the total before the rows are rebuilt, so the page controls and the
			// count match the list being shown.
			PaginationViewModel.SetTotalNumberOfItems(evaluationPagedList.TotalCount, keepPage);
			NumberOfItems = evaluationPagedList.TotalCount;
			BuildFolderItems(evaluationPagedList);
			// The base reload runs last, after FolderItems has been replaced.
			base.Reload(keepPage);
		}

		internal void BuildFolderItems(EvaluationItemsPagedList evaluations)
		{
			FolderItems = new List<FolderItemViewModel>();
			// The role check runs once per rebuild and applies to every row.
			bool isGxPAdministratorWithoutOtherRoles =
				SecurityHandler.HasRole("SolratoGxPadministrator") &&
				!SecurityHandler.HasRole("SolratoGxPuser") &&
				!SecurityHandler.HasRole("SolratoGxPdeveloper");
			foreach (EvaluationBrowseData data in evaluations.Items)
			{
				// Read-only versions win: a read-only row shows the read-only text even for a GxP
				// administrator. A writable row for an administrator-only user is not editable and
				// shows the administrator text.
				bool descriptionIsEditable = !data.IsReadOnlyVersion && !isGxPAdministratorWithoutOtherRoles;
				string descriptionExplanationText = data.IsReadOnlyVersion
					? "This evaluation is read-only"
					: "Description cannot be changed by a GxP Administrator";
				FolderItemViewModel folderItem = FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEditAndVersionComment(
					data,
					FolderPath,
					descriptionIsEditable,
					data.IsGxPEvaluation,
					descriptionExplanationText,
					this);

				// The version-history action is offered only for GxP evaluations and only outside
				// history mode.
				if (data.IsGxPEvaluation && !IsShowHistory)
				{
					folderItem.AddAction(new ActionViewModel("View version history", ActionType.ViewVersions, ShowHistoryCommand));
				}

				// In history mode rows carry no export or remove actions.
				if (!IsShowHistory)
				{
					// The lambda captures this iteration's folderItem, so each Export exports its
					// own row.
					folderItem.AddAction(new ActionViewModel("Export", ActionType.Export, new DelegateCommand(() => FolderItemExporter.ExportToFile(folderItem))));
					folderItem.AddAction(new ActionViewModel("Remove", ActionType.Remove, new DelegateCommand(DeleteSelectedItem)));
				}

				FolderItems.Add(folderItem);
			}
		}

		protected override void OpenSelectedItem()
		{
			OpenEvaluation(SelectedItem.BrowseDataItem);
		}

		public void OpenEvaluation(IBrowseDataItem item)
		{
			// Items that are not evaluations are silently ignored.
			var evaluation = item as EvaluationBrowseData;

			if (evaluation != null)
			{
				if (IsShowHistory)
				{
					// In history mode, a row without a version number falls through and opens the
					// current item.
					if (evaluation.EvaluationVersion.HasValue)
					{
						AssayManager.OpenFolderItemVersion(evaluation, evaluation.EvaluationVersion.Value);
						return;
					}
				}

				AssayManager.OpenFolderItem(item);
			}
		}

		public override void CloseShowVersionHistory()
		{
			base.CloseShowVersionHistory();
			// The base method is not relied on to notify, so this call makes bindings read
			// IsShowHistory again.
			RaisePropertyChanged(() => IsShowHistory);
		}
	}
}
