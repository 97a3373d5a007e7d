/*
 * Search results list limited to single-row selection that reports selection changes and open
 * requests to an evaluation callback. Opening is forwarded only when the selected item's browse
 * data maps to the search item type given at construction. ClearSelection empties the grid
 * selection while a flag keeps the SelectedItem setter from notifying the callback.
 */
using System;

using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
	internal class EvaluationSearchItemsViewModel : SearchItemsViewModel
	{
		private readonly SearchItemType _typeToOpen;

		private readonly IEvaluationSearchCallback _evaluationSearchCallback;

		public EvaluationSearchItemsViewModel([NotNull] AssayManager assayManager,
			[NotNull] IDialogService dialogService,
			[NotNull] IProgressService progressService,
			[NotNull] SolratoSessionInfo securityHandler,
			[NotNull] SearchViewModel searchViewModel, 
			[NotNull] FolderTreeViewModel folderTreeViewModel,
			SearchItemType typeToOpen,
			[NotNull] IEvaluationSearchCallback evaluationSearchCallback)
			: base(assayManager, dialogService, progressService, securityHandler, true, searchViewModel, folderTreeViewModel, RowSelectionMode.Single )
		{
			_typeToOpen = typeToOpen;
			_evaluationSearchCallback = evaluationSearchCallback;
		}

		/// <summary>
		/// Items of any other type are ignored, so the same view model can list mixed results but
		/// open only one kind.
		/// </summary>
		protected override void OpenSelectedItem()
		{
			if (SearchItemTypeForBrowseDataItem(SelectedItem.BrowseDataItem) == _typeToOpen)
			{
				_evaluationSearchCallback.OpenItem();
			}
		}

		/// <summary>
		/// Maps the browse data's runtime type to a search item type; any type not listed throws
		/// ArgumentException, which then reaches OpenSelectedItem.
		/// </summary>
		private static SearchItemType SearchItemTypeForBrowseDataItem(IBrowseDataItem browseData)
		{
			if (browseData is RunBrowseData)
			{
				return SearchItemType.Run;
			}
			if (browseData is EvaluationBrowseData)
			{
				return SearchItemType.Evaluation;
			}
			if (browseData is RunMethodBrowseData)
			{
				return SearchItemType.Method;
			}
			if (browseData is EvaluationMethodBrowseData)
			{
				return SearchItemType.EvaluationMethod;
			}
			throw new ArgumentException("Unhandled browse data item type for search.");
		}

		public override FolderItemViewModel SelectedItem
		{
			get
			{
				return base.SelectedItem;
			}
			set
			{
				base.SelectedItem = value;
				// Skipped while ClearSelection runs, so clearing the selection is not reported as
				// a user selection change.
				if(!_clearing)
					_evaluationSearchCallback.SelectedItemChanged();
			}
		}

		/// <summary>
		/// True only during ClearSelection.
		/// </summary>
		private bool _clearing;

		public void ClearSelection()
		{
			// The flag is reset in finally, so an exception during clearing does not leave later
			// selection changes unreported.
			_clearing = true;
			try
			{
				FolderItemsGridViewModel.SelectedItem = null;
			}
			finally
			{
				_clearing = false;
			}
		}
	}
}
