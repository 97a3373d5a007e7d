/*
 * Presents cycles as a list with previous, next and direct selection commands, while the actual
 * selection is held by an ICycleSelector. The commands only ask the selector for a new index. The
 * selector's CycleChanged event then moves SelectedCycle, which updates the IsSelected flags and
 * the previous/next command states. Dispose detaches from the selector and disposes the cycles.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.Interfaces.CycleSelector;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
	public sealed class CycleNavigationViewModel : PropertyChangedNotifier, IDisposable
	{
		private readonly ICycleSelector _cycleSelector;

		private CycleViewModel _selectedCycle;

		private ILogger Logger { get; }

		public ObservableCollection<CycleViewModel> Cycles { get; private set; }

		/// <summary>
		/// Clears IsSelected on the old cycle before setting it on the new one, and null just
		/// clears the mark. Both navigation commands depend on the selection, so their can-execute
		/// state is refreshed.
		/// </summary>
		public CycleViewModel SelectedCycle
		{
			get
			{
				return _selectedCycle;
			}
			set
			{
				if (_selectedCycle != null)
				{
					_selectedCycle.IsSelected = false;
				}
				_selectedCycle = value;
				if (_selectedCycle != null)
				{
					_selectedCycle.IsSelected = true;
				}
				RaisePropertyChanged(() => SelectedCycle);
				SelectPreviousCycleCommand.RaiseCanExecuteChanged();
				SelectNextCycleCommand.RaiseCanExecuteChanged();
			}
		}

		public DelegateCommand SelectPreviousCycleCommand { get; }

		public DelegateCommand<CycleViewModel> SelectCycleCommand { get; private set; }

		public DelegateCommand SelectNextCycleCommand { get; }

		/// <summary>
		/// The selector's index is used as a position in Cycles. An index at or beyond Count is
		/// ignored and the old selection stays.
		/// </summary>
		private void CycleChanged(object sender, EventArgs e)
		{
			if (_cycleSelector.GetSelectedCycle() < Cycles.Count)
			{
				SelectedCycle = Cycles[_cycleSelector.GetSelectedCycle()];
			}
		}

		public CycleNavigationViewModel(ICycleSelector cycleSelector, ILogHandler logHandler)
		{
			_cycleSelector = cycleSelector;
			_cycleSelector.CycleChanged += CycleChanged;
			Logger = logHandler.GetLogger(GetType());
			Cycles = new ObservableCollection<CycleViewModel>();
			SelectCycleCommand = new DelegateCommand<CycleViewModel>(SelectCycle);
			SelectPreviousCycleCommand = new DelegateCommand(SelectPreviousCycle, CanSelectPreviousCycle);
			SelectNextCycleCommand = new DelegateCommand(SelectNextCycle, CanSelectNextCycle);
		}

		/// <summary>
		/// Treats CycleNumber as a 1-based position, so cycle 1 has no previous and the last cycle,
		/// numbered Count, has no next.
		/// </summary>
		private bool CanSelectPreviousCycle()
		{
			if (_selectedCycle != null)
			{
				return _selectedCycle.CycleNumber > 1;
			}
			return false;
		}

		private bool CanSelectNextCycle()
		{
			if (_selectedCycle != null)
			{
				return _selectedCycle.CycleNumber < Cycles.Count;
			}
			return false;
		}

		private void SelectCycle(CycleViewModel cycle)
		{
			if (cycle != null)
			{
				BusyMouseCursor.Show();
				if (Logger.IsInfoEnabled)
				{
					Logger.Info(("SelectCycle cycleNumber = " + cycle.CycleNumber));
				}
				// The selector gets the cycle's position in Cycles, not its CycleNumber.
				_cycleSelector.SelectCycle(Cycles.IndexOf(cycle));
			}
		}

		private void SelectPreviousCycle()
		{
			if (Cycles.IndexOf(SelectedCycle) > 0)
			{
				BusyMouseCursor.Show();
				_cycleSelector.SelectCycle(_cycleSelector.GetSelectedCycle() - 1);
			}
		}

		private void SelectNextCycle()
		{
			// Moves forward only when a later cycle exists and has started.
			if (Cycles.IndexOf(SelectedCycle) < Cycles.Count - 1 && Cycles[Cycles.IndexOf(SelectedCycle) + 1].IsStarted)
			{
				BusyMouseCursor.Show();
				_cycleSelector.SelectCycle(_cycleSelector.GetSelectedCycle() + 1);
			}
		}

		public void ClearCycles()
		{
			// Disposes from last to first, then empties the list.
			for (int num = Cycles.Count - 1; num > -1; num--)
			{
				CycleViewModel cycleViewModel = Cycles[num];
				cycleViewModel?.Dispose();
			}
			Cycles.Clear();
		}

		public void Dispose()
		{
			// Detaching first stops selector events from indexing into the list while it is
			// cleared.
			_cycleSelector.CycleChanged -= CycleChanged;
			SelectCycleCommand = null;
			if (Cycles != null)
			{
				ClearCycles();
			}
			SelectedCycle = null;
			SelectCycleCommand = null;
			if (Cycles != null)
			{
				Cycles.Clear();
				Cycles = null;
			}
		}
	}
}
