/*
 * Shows one page of a prediction model's versions. AssignPredictionModel sets the model, and page
 * changes and sort changes also lead into UpdatePageSelection. That method fetches one page from
 * the data manager, using the pagination skip count, the page size and the sorter's column and
 * direction. It then rebuilds the row view models, restores the previous selection if that version
 * is still on the page, and updates the pagination total. Selection changes and row removals are
 * reported to the owner callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Common.Resources.Components.Pagination;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PredictionModelsEditor.Views;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
	public sealed class VersionsTableViewModel : PropertyChangedNotifier, IVersionsTableRowViewModelCallback, IDisposable
	{
		private readonly IMachineLearningForPredictionModelsEditorDataManager _dataManager;
		private readonly IDialogService _dialogService;
		private readonly IVersionsTableViewModelCallback _callback;

		/// <summary>
		/// Kept so that newly built rows can name the model in their removal prompt.
		/// </summary>
		private string _predictionModelName;

		private IReadOnlyList<VersionsTableRowViewModel> _rows;
		/// <summary>
		/// Set while Rows is replaced, so that selection changes raised during the swap do not
		/// reach SelectedRow or the owner.
		/// </summary>
		private bool _ignoreSelectedRowChanges;
		private VersionsTableRowViewModel _selectedRow;
		private PaginationPanelViewModel _paginationPanelViewModel;
		private readonly PredictionModelsCustomSorter _customSorter;
	    private bool _isDisposed;

		/// <summary>
		/// Assumes _rows is never null; the constructor's empty-id assignment fills it with an
		/// empty array.
		/// </summary>
		public bool IsEmpty => !_rows.Any();

		public IReadOnlyList<VersionsTableRowViewModel> Rows
		{
			get => _rows;
			set
			{
				// Reference comparison, so every rebuilt list raises notifications for both Rows
				// and IsEmpty.
				if (value == _rows)
					return;

				_rows = value;
				RaisePropertyChanged(() => Rows);
				RaisePropertyChanged(() => IsEmpty);
			}
		}

		public VersionsTableRowViewModel SelectedRow
		{
			get => _selectedRow;
			set
			{
				if (_ignoreSelectedRowChanges || value == _selectedRow)
					return;

				_selectedRow = value;
				// The owner is notified before the property change is raised.
				_callback.SelectedVersionChanged();
				RaisePropertyChanged(() => SelectedRow);
			}
		}

		public PaginationPanelViewModel PaginationPanelViewModel
		{
			get => _paginationPanelViewModel;
			set
			{
				if (_paginationPanelViewModel == value)
					return;

				_paginationPanelViewModel = value;
				RaisePropertyChanged(() => PaginationPanelViewModel);
			}
		}

		public static string VersionHeader =>
			PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.Version);

		public static string CreatedByHeader =>
			PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.CreatedBy);

		public static string DateCreatedHeader =>
			PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.CreatedDate);

		public static string ActionHeader =>
			PredictionModelsColumnTypeHelper.ToDisplayName(PredictionModelsColumnType.Action);

		public VersionsTableViewModel(IMachineLearningForPredictionModelsEditorDataManager dataManager, IDialogService dialogService,
			IVersionsTableViewModelCallback callback)
		{
			_dataManager = dataManager;
			_dialogService = dialogService;
			_callback = callback;
			PaginationPanelViewModel = new PaginationPanelViewModel(0);
			// With an empty id this call only sets Rows to an empty array and returns, without
			// fetching data or reading _customSorter, which is created further down.
			AssignPredictionModel(Guid.Empty, string.Empty);
			PaginationPanelViewModel.PageSelectionChanged += PageSelectionChanged;

			// The default sort is by version, descending, so the highest version comes first.
			_customSorter = new PredictionModelsCustomSorter(PredictionModelsColumnType.Version, ListSortDirection.Descending);
			_customSorter.SortOrderChangedInternal += CustomSorterOnSortOrderChangedInternal;
		}

		private void CustomSorterOnSortOrderChangedInternal(object sender, EventArgs e)
		{
			UpdatePageSelection();
		}

		public ICustomSorter CustomSorter => _customSorter;

		private void PageSelectionChanged(object sender, EventArgs e)
		{
			UpdatePageSelection();
		}

		public void AssignPredictionModel(Guid predictionModelId, string predictionModelName)
		{
			_predictionModelName = predictionModelName;
			UpdatePageSelection(predictionModelId, false);
		}

		private void UpdatePageSelection()
		{
			BusyMouseCursor.Show();
			// The model id is taken from the first row shown. If the current page has no rows, the
			// id is empty and the table just stays empty, with no reload.
			var predictionModelId = Rows.Any() ? Rows.First().Model.PredictionModelId : Guid.Empty;
			UpdatePageSelection(predictionModelId, true);
		}

		private void UpdatePageSelection(Guid predictionModelId, bool tryKeepCurrentPageSelection)
		{
			if (predictionModelId == Guid.Empty)
			{
				Rows = Array.Empty<VersionsTableRowViewModel>();
				return;
			}

			// A new model assignment passes false here, while page and sort changes pass true to
			// try to keep the current page.
			var itemSkipCount = PredictionModelsTableViewModel.CalculateItemSkipCount(tryKeepCurrentPageSelection, PaginationPanelViewModel.ShownPage,
				PaginationPanelViewModel.PageSize);
			var maxItemCount = PaginationPanelViewModel.PageSize;

			var predictionModelVersions = _dataManager.GetPagedPredictionModelVersions(predictionModelId, itemSkipCount, maxItemCount,
				_customSorter.SortColumnType ?? PredictionModelsColumnType.Version,
				_customSorter.SortDirection == ListSortDirection.Ascending);
			// Removal is decided from the fetched page alone. For example, with 21 versions and a
			// page size of 20, page 2 holds one row and offers no Remove action.
			var allowRemove = predictionModelVersions.Rows.Count > 1;
			try
			{
				_ignoreSelectedRowChanges = true;
				var tempList = new List<VersionsTableRowViewModel>();
				for (var i = 0; i < predictionModelVersions.Rows.Count; i++)
				{
					var model = predictionModelVersions.Rows[i];

					// Each row gets its position on the page as Index and this table as its
					// callback.
					tempList.Add(new VersionsTableRowViewModel(_dataManager, _predictionModelName,
						model, allowRemove, i, _dialogService, this));
				}

				Rows = tempList.ToList();
			}
			finally
			{
				// Cleared in finally, so an exception while building rows cannot leave selection
				// changes ignored for good.
				_ignoreSelectedRowChanges = false;
			}

			// Matches on model id and version against the previous selection. The match is a new
			// row object, so the setter notifies the owner even when the same version stays
			// selected. If that version is gone, SelectedRow becomes null.
			SelectedRow = Rows.FirstOrDefault(r => r.Model.PredictionModelId == SelectedRow?.Model.PredictionModelId
			                                       && r.Model.Version == SelectedRow?.Model.Version);

			// The total comes from the query result rather than the page's row count, so
			// pagination spans all versions.
			PaginationPanelViewModel.SetTotalNumberOfItems(predictionModelVersions.TotalCount,
				tryKeepCurrentPageSelection);

			_customSorter.RefreshHeaderArrow();
		}

		/// <summary>
		/// Explicit implementation: a removal reported by a row is passed straight to the owner,
		/// without reloading this table.
		/// </summary>
		void IVersionsTableRowViewModelCallback.VersionRemoved()
		{
			_callback.VersionRemoved();
		}

	    public void Dispose()
	    {
	        // Disposes the owned pagination panel and detaches from the sorter; the flag makes
	        // repeated calls do nothing.
	        if (_isDisposed) return;

            _paginationPanelViewModel?.Dispose();
	        _paginationPanelViewModel = null;
	        _customSorter.SortOrderChangedInternal -= CustomSorterOnSortOrderChangedInternal;

	        _isDisposed = true;
	    }
	}
}
