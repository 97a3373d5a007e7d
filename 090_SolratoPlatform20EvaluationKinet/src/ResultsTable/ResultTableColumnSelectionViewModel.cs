/*
 * Backs a two-pane column chooser for a results table. The source pane lists selectable column
 * groups taken from a ResultTableChoices object, and the target pane lists the chosen columns
 * grouped by name. The add, delete and move commands edit the target collection in place and then
 * request a commit, which writes the flattened columns back to the choices object and notifies the
 * selection callback. Fit model and ligand updates work the other way round: they rewrite the
 * chosen columns on the choices object first, then rebuild the target collection from it. The
 * commit QuickAction is released by Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.GroupChooserControl;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Threading;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ColumnCalculator;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
	public sealed class ResultTableColumnSelectionViewModel : PropertyChangedNotifier, IGroupChooserViewModel, IDisposable
	{
		private readonly ResultTableChoices _resultTableChoices;
		private readonly IColumnSelectionCallback _selectionCallback;
		private readonly ObservableCollection<ColumnChoicesGroup> _sourceRoots;
		private object _sourceSelected;
		/// <summary>
		/// Not readonly because ReloadSelectedColumns replaces the whole instance, so views must
		/// follow the TargetRoots change notification rather than keep the old collection.
		/// </summary>
		private ObservableCollection<SelectedColumnsGroup> _targetRoots;
		private object _targetSelected;

		private readonly DelegateCommand _addCommand;
		private readonly DelegateCommand _delCommand;
		private readonly DelegateCommand _moveUpCommand;
		private readonly DelegateCommand _moveDownCommand;

		private readonly QuickAction _commitColumnChangesAction;
		private readonly IGxPFeature _gxPFeature;

		private bool _isDisposed;

		public IEnumerable SourceRoots { get { return _sourceRoots; } }

		public ResultColumnCalculatorTableViewModel ColumnCalculatorTableViewModel { get; }

		public object SourceSelected
		{
			get { return _sourceSelected; }
			set
			{
				SetAndRaise(value, () => SourceSelected, ref _sourceSelected);
				// The add command's enabled state depends only on SourceSelected, so it is
				// re-evaluated on every change.
				_addCommand.RaiseCanExecuteChanged();
			}
		}

		public IEnumerable TargetRoots { get { return _targetRoots; } }

		public object TargetSelected
		{
			get { return _targetSelected; }
			set
			{
				SetAndRaise(value, () => TargetSelected, ref _targetSelected);
				// The calculator view model is optional; when present it is told about every
				// target selection change.
				if (ColumnCalculatorTableViewModel != null)
					ColumnCalculatorTableViewModel.TargetSelectionChanged();
				// Delete, move up and move down all decide their enabled state from
				// TargetSelected.
				_delCommand.RaiseCanExecuteChanged();
				_moveUpCommand.RaiseCanExecuteChanged();
				_moveDownCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// When true, commits go through the QuickAction; when false, each edit commits immediately
		/// on the calling thread.
		/// </summary>
		public bool UseQuickAction { get; set; } = true;

		public bool TargetAsList { get { return false; } }

		public bool CanReorderTargets { get { return true; } }

		public ICommand AddItemCommand { get { return _addCommand; } }

		public ICommand DelItemCommand { get { return _delCommand; } }

		public ICommand MoveItemUpCommand { get { return _moveUpCommand; } }

		public ICommand MoveItemDownCommand { get { return _moveDownCommand; } }

		public bool IsLocked { get { return _gxPFeature.IsLocked; } }

		public bool IsLockable { get { return _gxPFeature.IsLockable; } }

		/// <summary>
		/// Each access builds a new view model, with empty name strings, around the choices'
		/// default sort column.
		/// </summary>
		public static ResultTableColumnViewModel DefaultSortColumn { get { return new ResultTableColumnViewModel("", "", ResultTableChoices.DefaultSortColumn); } }

		public static ResultTableColumnViewModel DefaultSortColumnUnique { get { return new ResultTableColumnViewModel("", "", ResultTableChoices.DefaultSortColumnUnique); } }

		internal ResultTableColumnSelectionViewModel(ResultTableChoices resultTableChoices, IColumnSelectionCallback selectionCallback,
			IGxPFeature gxPFeature, ResultColumnCalculatorTableViewModel columnCalculatorTableViewModel)
		{
			_resultTableChoices = resultTableChoices;
			_selectionCallback = selectionCallback;
			ColumnCalculatorTableViewModel = columnCalculatorTableViewModel;
			_gxPFeature = gxPFeature;

			_addCommand = new DelegateCommand(AddItem, CanAddItem);
			_delCommand = new DelegateCommand(DelItem, CanDelItem);
			_moveUpCommand = new DelegateCommand(MoveUp, CanMoveUp);
			_moveDownCommand = new DelegateCommand(MoveDown, CanMoveDown);

			// The commit runs through a QuickAction, so RequestCommitColumnChanges asks for
			// execution instead of calling CommitColumnChanges directly.
			_commitColumnChangesAction = new QuickAction(new DispatchSynchronousAction(CommitColumnChanges).Execute);

			// Both trees are snapshots taken from the choices object; the source tree is never
			// replaced afterwards.
			_sourceRoots = new ObservableCollection<ColumnChoicesGroup>(resultTableChoices.CollectSelectableGroups());
			_targetRoots = new ObservableCollection<SelectedColumnsGroup>(resultTableChoices.CollectChosenColumns());
		}

		public IEnumerable<ResultTableColumnViewModel> SelectedColumns()
		{
			// Flattens the groups in order and materialises the result, so callers get a list that
			// later edits to the groups do not change.
			return _targetRoots.SelectMany(g => g.Items).ToList();
		}

		public IEnumerable<SelectedColumnsGroup> SelectedGroups()
		{
			// Returns the live collection, not a copy.
			return _targetRoots;
		}

		private void AddItem()
		{
			// SourceSelected is cast to ColumnChoicesGroup, and that group's CreateColumns
			// supplies the column view models to add.
			var selectedColumns = ((ColumnChoicesGroup)SourceSelected).CreateColumns();
			AddItems(selectedColumns.ToList());
		}

		private void AddColumns(IEnumerable<ResultTableColumnViewModel> columns)
		{
			// Appends straight to the choices object and rebuilds the target tree, so unlike
			// AddItems no duplicate filtering happens here.
			_resultTableChoices.SetChosenColumns(SelectedColumns().Concat(columns));
			ReloadSelectedColumns();
		}

		private bool CanAddItem()
		{
			return SourceSelected != null;
		}

		internal void AddFormulaItem(ResultTableColumnViewModel item)
		{
			var columns = new List<ResultTableColumnViewModel> { item };
			AddItems(columns);
		}

		public bool OtherColumnsDependOn(object source)
		{
			return _resultTableChoices.AnyFormulaDependsOn((IResultTableColumn) source);
		}

		private void AddItems(List<ResultTableColumnViewModel> columns)
		{
			BusyMouseCursor.Show();

			// New columns are regrouped and then merged by group name. A group with a new name is
			// added whole; for an existing name, only items not already anywhere in the target
			// tree are appended. For example, if "General" holds A and A,B are added to "General",
			// only B is appended.
			foreach (var addedColumnGroup in ResultTableChoices.CollectColumns(columns.Select(c => c.Column)))
			{
				var targetGroup = _targetRoots.FirstOrDefault(c => c.Name.Equals(addedColumnGroup.Name));
				if (targetGroup == null)
				{
					_targetRoots.Add(addedColumnGroup);
					continue;
				}

				var currentItems = _targetRoots.SelectMany(c => c.Items);

				var newItems = addedColumnGroup.Items.Except(currentItems);
				foreach (var newItem in newItems)
				{
					targetGroup.Items.Add(newItem);
				}
			}

			// A single commit is requested after all groups are merged.
			RequestCommitColumnChanges();
		}

		internal void UpdateColumnModel()
		{
			ReloadSelectedColumns();
		}

		internal bool DoColumnCaptionExist(string caption)
		{
			// Only formula columns are compared, using case-sensitive string equality; other
			// column kinds never count as a match.
			foreach (var icolumn in SelectedColumns().Select(c => c.Column))
			{
				var column = icolumn as FormulaColumn;
				if ((column != null) && column.Name.Equals(caption))
					return true;
			}
			return false;
		}

		internal void DelItem()
		{
			BusyMouseCursor.Show();

			// TargetSelected may be either a group or a single column, so both cases are checked.
			var group = TargetSelected as SelectedColumnsGroup;
			if (group != null)
			{
				_targetRoots.Remove(group);
			}

			var item = TargetSelected as ResultTableColumnViewModel;
			if (item != null)
			{
				// GroupContainingItem uses Single, so the item must belong to exactly one target
				// group.
				GroupContainingItem(item).Items.Remove(item);
			}

			// Removing the last column of a group leaves that group empty, so empty groups are
			// cleared before committing.
			RemoveEmptyGroups();
			RequestCommitColumnChanges();
		}

		private void RemoveEmptyGroups()
		{
			// Empty groups are collected first and removed afterwards, because an
			// ObservableCollection cannot be modified while it is being enumerated.
			var emptyGroups = new List<SelectedColumnsGroup>();
			foreach (var group in _targetRoots)
			{
				if (!group.Items.Any())
				{
					emptyGroups.Add(group);
				}
			}

			foreach (var group in emptyGroups)
			{
				_targetRoots.Remove(group);
			}
		}

		private bool CanDelItem()
		{
			var group = TargetSelected as SelectedColumnsGroup;
			if (group != null)
			{
				// A group cannot be deleted while any of its columns is a formula column.
				return !group.Items.Any(i => i.Column is FormulaColumn);
			}
			// Deletion is also blocked while the calculator reports a calculated column as
			// selected.
			if ((ColumnCalculatorTableViewModel != null) && ColumnCalculatorTableViewModel.IsCalculatedColumnSelected())
			{
				return false;
			}
			return (TargetSelected != null);
		}

		private void MoveUp()
		{
			BusyMouseCursor.Show();

			var group = TargetSelected as SelectedColumnsGroup;
			if (group != null)
			{
				MoveItemUp(group, _targetRoots);
			}

			var item = TargetSelected as ResultTableColumnViewModel;
			if (item != null)
			{
				MoveItemUp(item, GroupContainingItem(item).Items);
			}

			// A move changes first/last positions without changing TargetSelected, whose setter
			// would otherwise refresh these states.
			_moveUpCommand.RaiseCanExecuteChanged();
			_moveDownCommand.RaiseCanExecuteChanged();
			RequestCommitColumnChanges();
		}

		private bool CanMoveUp()
		{
			if (TargetSelected == null)
				return false;
			// A group already at the top cannot move up, and neither can a column that is first in
			// its own group.
			if (TargetSelected == _targetRoots.FirstOrDefault())
				return false;

			var item = TargetSelected as ResultTableColumnViewModel;
			if (item != null && item == GroupContainingItem(item).Items.FirstOrDefault())
				return false;

			return true;
		}

		private void MoveDown()
		{
			BusyMouseCursor.Show();

			var group = TargetSelected as SelectedColumnsGroup;
			if (group != null)
			{
				MoveItemDown(group, _targetRoots);
			}

			var item = TargetSelected as ResultTableColumnViewModel;
			if (item != null)
			{
				MoveItemDown(item, GroupContainingItem(item).Items);
			}

			_moveUpCommand.RaiseCanExecuteChanged();
			_moveDownCommand.RaiseCanExecuteChanged();
			RequestCommitColumnChanges();
		}

		private void RequestCommitColumnChanges()
		{
			if (UseQuickAction)
			{
				_commitColumnChangesAction.RequestExecution();
			}
			else
			{
				CommitColumnChanges();
			}
		}

		private void CommitColumnChanges()
		{
			// Writes the current target tree, flattened in display order, back to the choices
			// object before notifying the callback.
			_resultTableChoices.SetChosenColumns(SelectedColumns());
			_selectionCallback.SelectedColumnsChanged();
		}

		private bool CanMoveDown()
		{
			if (TargetSelected == null)
				return false;
			if (TargetSelected == _targetRoots.LastOrDefault())
				return false;

			var item = TargetSelected as ResultTableColumnViewModel;
			if (item != null && item == GroupContainingItem(item).Items.LastOrDefault())
				return false;

			return true;
		}

		private SelectedColumnsGroup GroupContainingItem(ResultTableColumnViewModel item)
		{
			// Throws if the item is in no group or in more than one.
			return _targetRoots.Single(g => g.Items.Contains(item));
		}

		private static void MoveItemUp<T>(T item, ObservableCollection<T> list)
		{
			int index = list.IndexOf(item);
			if (index > 0)
			{
				// For example, index 2 moves to index 1; an index of 0 or -1 leaves the list
				// unchanged.
				list.Move(index, index - 1);
			}
		}

		private static void MoveItemDown<T>(T item, ObservableCollection<T> list)
		{
			int index = list.IndexOf(item);
			if (index < list.Count - 1)
			{
				list.Move(index, index + 1);
			}
		}

		public void ReloadSelectedColumns()
		{
			// Any selection held in the old collection is lost. The callback is notified first,
			// then the property change lets bindings pick up the new instance.
			_targetRoots = new ObservableCollection<SelectedColumnsGroup>(_resultTableChoices.CollectChosenColumns());
			_selectionCallback.SelectedColumnsChanged();
			RaisePropertyChanged(() => TargetRoots);
		}

		public void UpdateFitModelColumns(IEnumerable<FitModel> fittingModelsToShow, KineticsAffinityPurpose kineticsAffinityPurpose)
		{
			// Materialised once because both finders enumerate it.
			var modelsToShow = fittingModelsToShow.ToList();

			// Both finders read the target tree before any change is made to it.
			var columnsToRemove = FindColumnsToRemove(modelsToShow);
			var columnsToAdd = FindColumnsToAdd(modelsToShow);

			var currentColumns = SelectedColumns().ToList();
			currentColumns.RemoveAll(c => columnsToRemove.Contains(c));

			_resultTableChoices.SetChosenColumns(currentColumns.Concat(columnsToAdd));
			// The reload is needed here because UpdateFitModelSummaryColumns reads SelectedColumns
			// from the rebuilt target tree.
			ReloadSelectedColumns();

			UpdateFitModelSummaryColumns(kineticsAffinityPurpose);
			// A second reload shows the summary column changes.
			ReloadSelectedColumns();
		}

		private void UpdateFitModelSummaryColumns(KineticsAffinityPurpose kineticsAffinityPurpose)
		{
			// First throws if the "General" group, or its "Kinetics model" or "Affinity model"
			// entry, is missing.
			var columns = _sourceRoots.First(r => r.Name.Equals("General")).Items.ToList();
			var kineticsColumns = columns.First(c => c.Name.Equals("Kinetics model")).CreateColumns().ToList();
			var affinityColumns = columns.First(c => c.Name.Equals("Affinity model")).CreateColumns().ToList();

			var currentColumns = SelectedColumns().ToList();

			// KineticsAffinity appends both sets without removing anything. Kinetics drops
			// affinity columns and appends kinetics ones, and Affinity does the reverse.
			switch (kineticsAffinityPurpose)
			{
				case KineticsAffinityPurpose.KineticsAffinity:
					currentColumns.AddRange(kineticsColumns);
					currentColumns.AddRange(affinityColumns);
					break;
				case KineticsAffinityPurpose.Kinetics:
					// Matching is by Name, so previously chosen columns match even though
					// CreateColumns produced new instances.
					currentColumns.RemoveAll(c => affinityColumns.Select(x => x.Name).Contains(c.Name));
					currentColumns.AddRange(kineticsColumns);
					break;
				case KineticsAffinityPurpose.Affinity:
					currentColumns.RemoveAll(c => kineticsColumns.Select(x => x.Name).Contains(c.Name));
					currentColumns.AddRange(affinityColumns);
					break;
				default:
					throw new ArgumentOutOfRangeException("kineticsAffinityPurpose", kineticsAffinityPurpose, null);
			}
			_resultTableChoices.SetChosenColumns(currentColumns);
		}

		private List<ResultTableColumnViewModel> FindColumnsToRemove(List<FitModel> modelsToShow)
		{
			// A target group counts as a fit model group if any of its columns is a parameter or
			// U-value column. Groups whose names are among the models to show are kept, and every
			// column of the rest is returned. For example, with groups M1 and M2 and only M1
			// shown, all M2 columns are removed.
			var fittingModelColumnGroupNames = _targetRoots.Where(g => g.Items.Any(c => (c.Column is FitModelParameterColumn) || (c.Column is UValueColumn))).Select(c => c.Name).ToList();
			var fittingModelsToShowNames = modelsToShow.Select(m => m.Settings.Name).ToList();
			fittingModelColumnGroupNames.RemoveAll(n => fittingModelsToShowNames.Contains(n));

			// Single throws if two target groups share a name.
			return fittingModelColumnGroupNames.Select(n => _targetRoots.Single(g => g.Name.Equals(n))).SelectMany(g => g.Items).ToList();
		}

		private List<ResultTableColumnViewModel> FindColumnsToAdd(List<FitModel> modelsToShow)
		{
			var currentColumnGroupNames = _targetRoots.Where(g => g.Items.Any(c => (c.Column is FitModelParameterColumn) || (c.Column is UValueColumn))).Select(c => c.Name).ToList();
			var columnsToAdd = new List<ResultTableColumnViewModel>();

			// Only models without an existing target group get columns; existing fit model groups
			// are left as they are.
			foreach (var fitModel in modelsToShow.Where(m => !currentColumnGroupNames.Contains(m.Settings.Name)))
			{
				var fitModel1 = fitModel;
				var columnChoicesGroup = _sourceRoots.SingleOrDefault(r => r.Name.Equals(fitModel1.Settings.Name));
				if (columnChoicesGroup != null)
				{
					// Only parameters marked TableDisplayed are included. Their names are matched
					// against the source group's item names, and "U-value" is always added to the
					// list.
					var parametersToAdd = fitModel1.Settings.TemplateParameters.Where(p => p.TableDisplayed).Select(p => p.NameAndUnit);
					var reportParameters = fitModel1.Settings.ReportParameters.Where(p => p.TableDisplayed).Select(p => p.ParameterAndUnit);

					var combinedParameters = parametersToAdd.Concat(reportParameters).ToList();
					combinedParameters.Add("U-value");

					columnsToAdd.AddRange(columnChoicesGroup.Items.Where(i => combinedParameters.Contains(i.Name)).SelectMany(i => i.CreateColumns()));
				}
			}

			return columnsToAdd;
		}

		public void SetSeries(List<SeriesModel> series)
		{
			// Refreshes the "Injection variables" source group from the series; Single throws if
			// that group is missing or duplicated.
			ResultTableChoices.UpdateInjectColumns(_sourceRoots.Single(g => g.Name == "Injection variables"), series);
		}

		public void AddDefaultLigandColumns(InjectionTypeAndIndexModel responseInjection, ReadOnlyCollection<SeriesModel> seriesModels)
		{
			// For each curve in every series, takes the last capture injection before the response
			// injection and removes duplicates. A null injection becomes the immobilized ligand
			// column; any other becomes that injection's concentration column.
			IEnumerable<IResultTableColumn> ligandColumns =
				seriesModels
					.SelectMany(series => series.Curves)
					.Select(curve => curve.Injections.GetLastPrecedingCaptureInjection(responseInjection))
					.Distinct()
					.Select(LigandColumnForInject);

			// Each ligand column must match exactly one source column, otherwise
			// FindColumnViewmodel throws.
			AddColumns(ligandColumns.Select(FindColumnViewmodel));
		}

		private static IResultTableColumn LigandColumnForInject(InjectionTypeAndIndexModel inj)
		{
			return inj == null
				       ? new GeneralResultColumn(GeneralColumn.ImmobilizedLigand)
				       : new InjectColumn(new EvaluationManagement.CurvePointSource.InjectVariableSource(inj, EvaluationManagement.DataModels.InjectVariableType.Concentration));
		}

		private ResultTableColumnViewModel FindColumnViewmodel(IResultTableColumn column)
		{
			// Regenerates every source column on each call and compares the underlying columns
			// with Equals.
			return _sourceRoots.SelectMany(r => r.Items).SelectMany(c => c.CreateColumns()).Single(c => Equals(c.Column, column));
		}

		public void Dispose()
		{
			// Repeated calls do nothing after the first.
			if (_isDisposed)
				return;
			_commitColumnChangesAction.Dispose();
			_isDisposed = true;
		}
	}
}
