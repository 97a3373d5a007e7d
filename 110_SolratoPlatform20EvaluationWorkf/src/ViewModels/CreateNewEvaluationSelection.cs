/*
 * Holds what the user has picked for a new evaluation: an ordered list of runs and at most one
 * method, which is either a user-defined folder item or a predefined method file. Every method
 * change is reported through the callback given to the constructor. Runs are matched by Id, so the
 * same run is not added twice. AddRun, RemoveRun and the move requests refresh each selected run's
 * move state. The validation properties read each run's RunBrowseData to compare instrument types,
 * GxP status and published procedures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
	public sealed class CreateNewEvaluationSelection : IFolderItemMoveOrderCallback
	{
		private readonly ObservableCollection<FolderItemViewModel> _selectedruns = new ObservableCollection<FolderItemViewModel>();
		private readonly ICreateNewSelectionCallback _callback;

		public ObservableCollection<FolderItemViewModel> SelectedRuns
		{
			get { return _selectedruns; }
		}

		/// <summary>
		/// Throws InvalidOperationException if any selected item is not backed by RunBrowseData, so
		/// every validation property that reads this list throws in that case too.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "RunBrowseData")]
		private List<RunBrowseData> SelectedRunBrowseDataItems
		{
			get
			{
				if (SelectedRuns.All(r => r.BrowseDataItem is RunBrowseData) == false)
				{
					throw new InvalidOperationException("Selected runs may not contain items of other types than RunBrowseData.");
				}
				return SelectedRuns.Select(r => r.BrowseDataItem).Cast<RunBrowseData>().ToList();
			}
		}

		[CanBeNull]
		public object SelectedMethod { get; private set; }

		private bool _isMultipleFolderRunSelection;

		public bool IsMultipleFolderRunSelection
		{
			get { return _isMultipleFolderRunSelection; }
			set
			{
				// Only a real change matters; switching to single-folder mode drops and unpins all
				// selected runs, while switching it on keeps them.
				if (_isMultipleFolderRunSelection == value) return;
				_isMultipleFolderRunSelection = value;
				if (_isMultipleFolderRunSelection == false)
					ClearSelectedRuns();
			}
		}

		public CreateNewEvaluationSelection(ICreateNewSelectionCallback callback)
		{
			_callback = callback;
		}

		public void SelectUserDefined(FolderItemViewModel method)
		{
			SelectedMethod = method;
			_callback.SelectedMethodChanged();
		}

		public void SelectPredefined(PredefinedEvaluationMethodFile evaluationMethod)
		{
			SelectedMethod = evaluationMethod;
			_callback.SelectedMethodChanged();
		}

		public void DeselectMethod()
		{
			SelectedMethod = null;
			_callback.SelectedMethodChanged();
		}

		/// <summary>
		/// An empty selection counts as similar. Every run is compared with the first, so [8K,
		/// 8KPlus, 8K] gives true and [8KPlus, any other type] gives false.
		/// </summary>
		public bool AreSelectedRunsFromSimilarInstrumentTypes
		{
			get
			{
				if (SelectedRuns.Any() == false)
				{
					return true;
				}

				var runBrowseDataItems = SelectedRunBrowseDataItems;
				var firstInstrumentType = runBrowseDataItems.First().InstrumentType;
				return runBrowseDataItems.All(r => EqualsWhere8KAnd8KPlusAreEqual(r.InstrumentType, firstInstrumentType));
			}
		}

		/// <summary>
		/// 8K and 8KPlus count as equal in either order; any other pair falls back to plain enum
		/// equality.
		/// </summary>
		private static bool EqualsWhere8KAnd8KPlusAreEqual(InstrumentType a, InstrumentType b)
		{
			switch (a)
			{
				case InstrumentType.Solrato8K when b == InstrumentType.Solrato8KPlus:
				case InstrumentType.Solrato8KPlus when b == InstrumentType.Solrato8K:
					return true;
			}
			return Equals(a, b);
		}

		/// <summary>
		/// Returns false only when every run is GxP and some run differs from the first in
		/// procedure id or version; a mix of GxP and non-GxP runs still returns true here.
		/// </summary>
		public bool AreSelectedRunsFromSamePublishedProcedure
		{
			get
			{
				if (SelectedRuns.Any() == false)
				{
					return true;
				}

				var runs = SelectedRunBrowseDataItems;
				if (runs.All(r => r.IsGxPRun == false)) // no GxP run
				{
					return true;
				}

				if (runs.All(r => r.IsGxPRun)) // all GxP
				{
					var firstRun = runs.First();
					var procedureId = firstRun.PublishedProcedureId;
					var procedureVersion = firstRun.PublishedProcedureVersion;
					return runs.All(r => Equals(r.PublishedProcedureId, procedureId) && Equals(r.PublishedProcedureVersion, procedureVersion));
				}

				return true;
			}
		}

		/// <summary>
		/// An empty selection returns false here, unlike the checks that treat empty as passing.
		/// </summary>
		public bool AreSelectedRunsAllGxPRuns
		{
			get
			{
				if (SelectedRuns.Any() == false)
				{
					return false;
				}

				var runBrowseDataItems = SelectedRunBrowseDataItems;
				return runBrowseDataItems.All(r => r.IsGxPRun);
			}
		}

		public bool IsAnyGxPRunSelected
		{
			get
			{
				if (SelectedRuns.Any() == false)
				{
					return false;
				}

				var runBrowseDataItems = SelectedRunBrowseDataItems;
				return runBrowseDataItems.Any(r => r.IsGxPRun);
			}
		}

		/// <summary>
		/// False only for a mix: [GxP, non-GxP] has a GxP run but not all GxP, so it returns false;
		/// empty, none GxP or all GxP return true.
		/// </summary>
		public bool AreSelectedRunsAllOrNoneGxPRuns
		{
			get
			{
				if (SelectedRuns.Any() == false)
				{
					return true;
				}

				if (IsAnyGxPRunSelected == false)
				{
					return true;
				}

				if (AreSelectedRunsAllGxPRuns)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Reads the folder items' own InstrumentType rather than RunBrowseData, so it never
		/// throws; an empty selection returns true.
		/// </summary>
		public bool IsOnly8KRunsSelected
		{
			get
			{
				return SelectedRuns.All(r => r.InstrumentType == InstrumentType.Solrato8K || r.InstrumentType == InstrumentType.Solrato8KPlus);
			}
		}

		public bool IsPredefinedMethodSelected
		{
			get { return SelectedMethod is PredefinedEvaluationMethodFile; }
		}

		/// <summary>
		/// IndexOf gives -1 for an item not in the list, so such an item cannot move up.
		/// </summary>
		bool IFolderItemMoveOrderCallback.CanMoveUp(FolderItemViewModel folderItem)
		{
			var index = SelectedRuns.IndexOf(folderItem);
			return index > 0;
		}

		bool IFolderItemMoveOrderCallback.CanMoveDown(FolderItemViewModel folderItem)
		{
			var index = SelectedRuns.IndexOf(folderItem);
			return index < SelectedRuns.Count - 1;
		}

		void IFolderItemMoveOrderCallback.MoveUpRequested(FolderItemViewModel folderItem)
		{
			if (folderItem == null)
			{
				return;
			}

			// Null items and items whose Id is not selected are ignored.
			if (ContainsRun(folderItem) == false)
			{
				return;
			}

			var index = SelectedRuns.IndexOf(folderItem);
			if (index > 0)
			{
				// Swaps the run with its neighbour, then every run refreshes its move state,
				// because the two runs at the changed positions change their move state.
				SelectedRuns.Move(index, index - 1);
				RefreshCanMoveState();
			}
		}

		void IFolderItemMoveOrderCallback.MoveDownRequested(FolderItemViewModel folderItem)
		{
			if (folderItem == null)
			{
				return;
			}

			if (ContainsRun(folderItem) == false)
			{
				return;
			}

			var index = SelectedRuns.IndexOf(folderItem);
			if (index < SelectedRuns.Count - 1)
			{
				SelectedRuns.Move(index, index + 1);
				RefreshCanMoveState();
			}
		}

		public void ClearAll()
		{
			ClearSelectedRuns();
			DeselectMethod();
		}

		public void ClearSelectedRuns()
		{
			// Copied before Clear so that the removed runs can still be unpinned afterwards.
			var previouslySelectedRuns = SelectedRuns.ToList();
			SelectedRuns.Clear();
			foreach (var run in previouslySelectedRuns)
			{
				run.IsPinned = false;
			}
		}

		public void AddRun([NotNull] FolderItemViewModel run)
		{
			// A run whose Id is already selected is ignored and the move state is not refreshed.
			if (ContainsRun(run)) return;
			SelectedRuns.Add(run);
			RefreshCanMoveState();
		}

		public void AddRunWithFolderCheck([NotNull] FolderItemViewModel run)
		{
			// In single-folder mode, runs from other folders are dropped first; with runs from
			// folder A selected, adding a run from folder B leaves only that run. ToList copies
			// the matches so the collection is not changed while it is being enumerated.
			if (!IsMultipleFolderRunSelection)
			{
				SelectedRuns
					.Where(item => item.FolderId != run.FolderId)
					.ToList()
					.ForEach(item => SelectedRuns.Remove(item));
			}
			AddRun(run);
		}

		public void RemoveRun([NotNull] FolderItemViewModel run)
		{
			// Unlike ClearSelectedRuns, removing a single run leaves its IsPinned flag as it is.
			SelectedRuns.Remove(run);
			RefreshCanMoveState();
		}

		private void RefreshCanMoveState()
		{
			foreach (var folderItemViewModel in SelectedRuns)
				folderItemViewModel.RefreshCanMoveState();
		}

		public bool ContainsRun([NotNull] FolderItemViewModel folderItem)
		{
			// Membership is by Id, not by reference, so a different view model for the same run
			// counts as contained.
			return SelectedRuns.Select(r => r.Id).Contains(folderItem.Id);
		}

		public bool AnyRunSelected()
		{
			return SelectedRuns.Any();
		}
	}
}
