/*
 * Drives a two-pane chooser: the user picks sources on one side and builds an ordered column list
 * on the other. The column collection belongs to the column provider, and this class adds, removes
 * and reorders entries in it. After each change it calls UpdateColumnModel so the provider can
 * rebuild its model. The selection setters refresh the commands' CanExecute state, and a change of
 * target selection also notifies the optional column-calculator view model. Locking state and
 * default sorting are passed through from the feature and the provider.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.GroupChooserControl;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
	public class GroupChooserViewModel : PropertyChangedNotifier, IGroupChooserViewModel
	{
		/// <summary>
		/// Holds either a single column choice or a whole column group, and AddColumn handles both.
		/// </summary>
		private object _sourceSelected;
		private IDynamicColumnViewModel _targetSelected;

		private readonly DelegateCommand _addCommand;
		private readonly DelegateCommand _delCommand;
		private readonly DelegateCommand _moveUpCommand;
		private readonly DelegateCommand _moveDownCommand;

		private readonly IGxPFeature _gxPFeature;
		private readonly IGroupChooserViewModelColumnProvider _columnProvider;

		public IEnumerable SourceRoots { get; }

		public object SourceSelected
		{
			get => _sourceSelected;
			set
			{
				_sourceSelected = value;
				_addCommand.RaiseCanExecuteChanged();
				RaisePropertyChanged(() => SourceSelected);
			}
		}

		public IEnumerable TargetRoots => Columns;

		public object TargetSelected
		{
			get => _targetSelected;
			set
			{
				// Values that are not IDynamicColumnViewModel are stored as null, which disables
				// delete and both move commands.
				_targetSelected = value as IDynamicColumnViewModel;
				_delCommand.RaiseCanExecuteChanged();
				_moveDownCommand.RaiseCanExecuteChanged();
				_moveUpCommand.RaiseCanExecuteChanged();

				ColumnCalculatorTableViewModel?.TargetSelectionChanged();

				RaisePropertyChanged(() => TargetSelected);
			}
		}

		public bool TargetAsList => true;
		public bool CanReorderTargets => true;

		public bool IsLocked => _gxPFeature.IsLocked;
		public bool IsLockable => _gxPFeature.IsLockable;

		public System.Windows.Input.ICommand AddItemCommand => _addCommand;
		public System.Windows.Input.ICommand DelItemCommand => _delCommand;
		public System.Windows.Input.ICommand MoveItemUpCommand => _moveUpCommand;
		public System.Windows.Input.ICommand MoveItemDownCommand => _moveDownCommand;

		public System.Windows.Input.ICommand ApplyDefaultSortingCommand => _columnProvider.ApplyDefaultSortingCommand;

		public ColumnCalculator.ViewModels.ColumnCalculatorTableViewModelBase ColumnCalculatorTableViewModel { get; }

		private ObservableCollection<IDynamicColumnViewModel> Columns => _columnProvider.Columns;

		public GroupChooserViewModel(IGxPFeature gxPFeature, IEnumerable sourceRoots, IGroupChooserViewModelColumnProvider columnProvider, ColumnCalculator.ViewModels.ColumnCalculatorTableViewModelBase columnCalculatorTableViewModel)
		{
			_gxPFeature = gxPFeature;
			SourceRoots = sourceRoots;
			_columnProvider = columnProvider;
			ColumnCalculatorTableViewModel = columnCalculatorTableViewModel;
			_addCommand = new DelegateCommand(AddColumn, () => SourceSelected != null);
			_delCommand = new DelegateCommand(DeleteColumn, CanDeleteColumn);
			_moveDownCommand = new DelegateCommand(MoveDown, CanMoveDown);
			_moveUpCommand = new DelegateCommand(MoveUp, CanMoveUp);
		}

		public void UpdateTargetRoots()
		{
			// Lets callers make bound views re-read TargetRoots, which returns the provider's
			// current collection.
			RaisePropertyChanged(() => TargetRoots);
		}

		private bool CanDeleteColumn()
		{
			return _targetSelected != null && _columnProvider.CanDeleteColumn(_targetSelected);
		}

		private bool CanMoveUp()
		{
			if (_targetSelected == null)
			{
				return false;
			}
			return Columns.IndexOf(_targetSelected) > 0;
		}

		private bool CanMoveDown()
		{
			if (_targetSelected == null)
			{
				return false;
			}
			// IndexOf returns -1 for a selection that is no longer in the list, which disables
			// moving down; CanMoveUp's "> 0" check disables moving up for the same case.
			int index = Columns.IndexOf(_targetSelected);
			return index >= 0 && index < Columns.Count - 1;
		}

		private void MoveDown()
		{
			int index = Columns.IndexOf(_targetSelected);
			if (index >= Columns.Count - 1)
			{
				return;
			}
			// After a move, for example from index 0 to 1 in a two-item list, moving down must
			// become disabled, so both move commands are refreshed.
			Columns.Move(index, index + 1);
			UpdateColumnModel();
			_moveUpCommand.RaiseCanExecuteChanged();
			_moveDownCommand.RaiseCanExecuteChanged();
		}

		private void MoveUp()
		{
			int index = Columns.IndexOf(_targetSelected);
			if (index <= 0)
			{
				return;
			}
			Columns.Move(index, index - 1);
			UpdateColumnModel();
			_moveUpCommand.RaiseCanExecuteChanged();
			_moveDownCommand.RaiseCanExecuteChanged();
		}

		public void DeleteColumn()
		{
			// The index is taken before removal: deleting index 2 of 4 selects the item that
			// slides into index 2, and deleting the last item selects the new last one through
			// Math.Min.
			int index = Columns.IndexOf(_targetSelected);
			Columns.Remove(_targetSelected);
			if (Columns.Any())
			{
				TargetSelected = Columns[Math.Min(index, Columns.Count - 1)];
			}
			UpdateColumnModel();
			_moveUpCommand.RaiseCanExecuteChanged();
			_moveDownCommand.RaiseCanExecuteChanged();
		}

		private void AddColumn()
		{
			// A group adds each item's column in order, and the Contains check skips columns
			// already present, so adding the same group twice adds nothing new.
			if (_sourceSelected is ColumnChoiceViewModel columnChoice)
			{
				AddColumn(columnChoice.Column);
			}
			if (_sourceSelected is ColumnsGroupSourceViewModel columnGroup)
			{
				foreach (var column in columnGroup.Items.Select(c => c.Column))
				{
					AddColumn(column);
				}
			}
			// Runs even when nothing was added, for example when every chosen column was already
			// listed.
			UpdateColumnModel();
		}

		public void AddColumn(IDynamicColumnViewModel column)
		{
			// Duplicates are detected through Contains, that is, by the collection's equality for
			// column view models.
			if (!Columns.Contains(column))
			{
				Columns.Add(column);
			}
		}

		public void UpdateColumnModel()
		{
			_columnProvider.UpdateColumnModel();
		}

		public bool DoColumnCaptionExist(string caption)
		{
			return _columnProvider.DoColumnCaptionExist(caption);
		}
	}
}
