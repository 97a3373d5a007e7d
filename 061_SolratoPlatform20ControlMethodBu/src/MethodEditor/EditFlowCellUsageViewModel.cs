/*
 * Lets the user choose which flow cells a method uses and which reference cells go with them, with
 * options built from the instrument's flow paths. UpdateViewModel loads both selections from a
 * method and disables options that the method's commands or its lock state rule out. UpdateModel
 * writes the chosen cell lists back. Changing the used cells rebuilds the reference options and
 * reselects a default, and the apply and close commands forward to the owner's callback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public class EditFlowCellUsageViewModel : PropertyChangedNotifier
	{
		private readonly FlowPathProvider _flowPathProvider;
		private readonly string _injectAndEluteCommandDisabledToolTip;
		private readonly string _polyCommandDisabledTooltip;
		private readonly IEditFlowCellUsageViewModelCallback _callback;
		private FlowCellsViewModel _selectedUseFlowCellsViewModel;
		private FlowCellsViewModel _selectedReferenceFlowCellsViewModel;
		private bool _isGxPLockedFlowCells;

		public EditFlowCellUsageViewModel(FlowPathProvider flowPathProvider, bool isGxPMode, bool isGxPPublished, string polyCommandDisabledTooltip, string injectAndEluteCommandDisabledToolTip, IEditFlowCellUsageViewModelCallback callback)
		{
			_flowPathProvider = flowPathProvider;
			_injectAndEluteCommandDisabledToolTip = injectAndEluteCommandDisabledToolTip;
			_polyCommandDisabledTooltip = polyCommandDisabledTooltip;
			_callback = callback;
			// Each flow path becomes one option listing its cells in path order. With no paths,
			// the only option is None with no cells.
			var flowCellViewModels = flowPathProvider.FlowPaths.Any() ? flowPathProvider.FlowPaths.Select(fp => new FlowCellsViewModel(fp.FlowCells.ToList())) : Enumerable.Repeat(FlowCellsViewModel.CreateNone(), 1);
			UseFlowCellsViewModels = flowCellViewModels.ToList();
			IsGxPMode = isGxPMode;
			IsGxPPublished = isGxPPublished;
			ApplyAndCloseCommand = new DelegateCommand(ApplyAndClose);
			CloseCommand = new DelegateCommand(Close);
		}

		/// <summary>
		/// Both depend on the lock flag read in UpdateViewModel, where they are re-raised.
		/// </summary>
		public bool IsGxPLocked => IsGxPPublished && _isGxPLockedFlowCells;
		public bool IsGxPLockable => IsGxPMode && _isGxPLockedFlowCells;
		public bool IsGxPPublished { get; }

		public bool IsGxPMode { get; }

		public ICommand ApplyAndCloseCommand { get; }

		public ICommand CloseCommand { get; }

		public IList<FlowCellsViewModel> UseFlowCellsViewModels { get; }

		public FlowCellsViewModel SelectedUseFlowCellsViewModel
		{
			get => _selectedUseFlowCellsViewModel;
			set
			{
				// Resolves the value to the list entry with the same cell sequence, so an equal
				// instance still selects the listed one; with no match the selection becomes null.
				// The value must not be null, and a reference selection must already exist, as set
				// by UpdateViewModel.
				_selectedUseFlowCellsViewModel = UseFlowCellsViewModels.FirstOrDefault(x => x.FlowCells.SequenceEqual(value.FlowCells));
				UpdateReferenceFlowCellsAndSelectedReferenceFlowCell();
				RaisePropertyChanged(() => ReferenceFlowCellsViewModels);
				RaisePropertyChanged(() => SelectedReferenceFlowCellsViewModel);
			}
		}

		/// <summary>
		/// Replaced, not changed in place, whenever the used cells change. Its setter raises no
		/// notification, so callers raise it themselves.
		/// </summary>
		public IList<FlowCellsViewModel> ReferenceFlowCellsViewModels { get; set; }

		public FlowCellsViewModel SelectedReferenceFlowCellsViewModel
		{
			get => _selectedReferenceFlowCellsViewModel;
			set
			{
				if (value == null)
				{
					return;
				}
				_selectedReferenceFlowCellsViewModel = value;
				// Also raised for the list, since it may just have been replaced.
				RaisePropertyChanged(() => ReferenceFlowCellsViewModels);
				RaisePropertyChanged(() => SelectedReferenceFlowCellsViewModel);
			}
		}

		public void UpdateViewModel(Method model)
		{
			_isGxPLockedFlowCells = model.IsGxPLockedChannels;
			UpdateSelectedUseFlowCells(model);
			UpdateFlowCellAvailability(model);
			UpdateReferenceFlowCellsAndSelectedReferenceFlowCell(model.UseFlowCells, model.ReferenceFlowCells);
			// Runs after UpdateFlowCellAvailability, which would otherwise re-enable options this
			// step disables.
			UpdateFlowCellAvailabilityRegardingToGxPLockStatus(model.UseFlowCells);
			RaisePropertyChanged(() => IsGxPLocked);
			RaisePropertyChanged(() => IsGxPLockable);
		}

		private void UpdateFlowCellAvailabilityRegardingToGxPLockStatus(List<int> modelUseFlowCells)
		{
			// Example: in a published, unlocked method using 2 cells, options with 1 or 4 cells
			// are disabled, while other 2-cell options keep the availability already set.
			if (IsGxPPublished && !_isGxPLockedFlowCells)
			{
				foreach (var flowCellsViewModel in UseFlowCellsViewModels)
				{
					if (flowCellsViewModel.FlowCells.Count != modelUseFlowCells.Count)
					{
						flowCellsViewModel.IsEnabled = false;
						flowCellsViewModel.Tooltip = "Flow cell options are restricted by the regulated procedure";
					}
				}
			}
		}

		public void UpdateModel(Method model)
		{
			// Both selections must be non-null. The method then holds the same list instances as
			// the selected options.
			model.UseFlowCells = SelectedUseFlowCellsViewModel.FlowCells;
			model.ReferenceFlowCells = SelectedReferenceFlowCellsViewModel.FlowCells;
		}

		private void UpdateSelectedUseFlowCells(Method model)
		{
			_selectedUseFlowCellsViewModel = UseFlowCellsViewModels.FirstOrDefault(x => x.FlowCells.SequenceEqual(model.UseFlowCells));
			RaisePropertyChanged(() => SelectedUseFlowCellsViewModel);
		}

		private void UpdateFlowCellAvailability(Method model)
		{
			bool modelHasAnyPolyCommand = model.AllCommands().Any(command => command.CommandType == CommandType.Poly);
			bool modelHasGlcCommands = model.AllCommands().Any(command => command.CommandType == CommandType.InjectAndElute);
			foreach (var flowCellsViewModel in UseFlowCellsViewModels)
			{
				// Example: with Poly and InjectAndElute commands, a 1-cell option is disabled with
				// both tooltips joined by a newline. With only InjectAndElute, options of 1 to 5
				// cells are disabled and 6 or more stay enabled. With only Poly, just 1-cell
				// options are disabled.
				if (flowCellsViewModel.FlowCells.Count == 1 && (modelHasAnyPolyCommand || modelHasGlcCommands))
				{
					if (modelHasAnyPolyCommand && modelHasGlcCommands)
					{
						flowCellsViewModel.Tooltip = _polyCommandDisabledTooltip + "\n" + _injectAndEluteCommandDisabledToolTip;
					}
					else if (modelHasGlcCommands)
					{
						flowCellsViewModel.Tooltip = _injectAndEluteCommandDisabledToolTip;
					}
					else
					{
						flowCellsViewModel.Tooltip = _polyCommandDisabledTooltip;
					}
					flowCellsViewModel.IsEnabled = false;
				}
				else if (flowCellsViewModel.FlowCells.Count < 6 && modelHasGlcCommands)
				{
					flowCellsViewModel.Tooltip = _injectAndEluteCommandDisabledToolTip;
					flowCellsViewModel.IsEnabled = false;
				}
				else
				{
					// The old tooltip is kept but hidden, since Tooltip returns null while
					// enabled.
					flowCellsViewModel.IsEnabled = true;
				}
			}
		}

		private void UpdateReferenceFlowCellsAndSelectedReferenceFlowCell()
		{
			// Keeps the current reference cells as the preferred choice when the used cells
			// change.
			UpdateReferenceFlowCellsAndSelectedReferenceFlowCell(SelectedUseFlowCellsViewModel.FlowCells, SelectedReferenceFlowCellsViewModel.FlowCells);
		}

		private void UpdateReferenceFlowCellsAndSelectedReferenceFlowCell(IReadOnlyCollection<int> usedFlowCells, List<int> referenceFlowCells)
		{
			// Gives the default path, with no cells, when the used cells match no flow path; only the
			// "None" reference option is then offered.
			var instrumentFlowPath = _flowPathProvider.FlowPaths.FirstOrDefault(x => x.FlowCells.SequenceEqual(usedFlowCells));
			UpdateReferenceFlowCellViewModels(instrumentFlowPath);
			if (instrumentFlowPath.FlowCells == null)
			{
				// The first entry is always the None option added by
				// UpdateReferenceFlowCellViewModels.
				SelectedReferenceFlowCellsViewModel = ReferenceFlowCellsViewModels.First();
				return;
			}
			var selectedReferenceFlowCells = MethodBuilderFlowCellHelper.GetDefaultReferenceFlowCells(referenceFlowCells, instrumentFlowPath);
			// First throws unless the helper's result equals one offered selection, or is empty to
			// match None.
			SelectedReferenceFlowCellsViewModel = ReferenceFlowCellsViewModels.First(x => x.FlowCells.SequenceEqual(selectedReferenceFlowCells));
		}

		private void UpdateReferenceFlowCellViewModels(InstrumentFlowPath instrumentFlowPath)
		{
			// None always comes first; a path with no possible selections offers only None.
			ReferenceFlowCellsViewModels = new List<FlowCellsViewModel>{FlowCellsViewModel.CreateNone()};
			if (instrumentFlowPath.PossibleReferenceFlowCellsSelections == null)
			{
				return;
			}
			foreach (var possibleReferenceFlowCellsSelection in instrumentFlowPath.PossibleReferenceFlowCellsSelections)
			{
				ReferenceFlowCellsViewModels.Add(new FlowCellsViewModel(possibleReferenceFlowCellsSelection.ToList()));
			}
		}

		private void ApplyAndClose()
		{
			_callback.FlowCellUsageEditingApply();
			_callback.FlowCellUsageEditingClose();
		}

		private void Close()
		{
			_callback.FlowCellUsageEditingClose();
		}
	}
}
