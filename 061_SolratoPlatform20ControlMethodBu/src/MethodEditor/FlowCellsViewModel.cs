/*
 * Represents one selectable set of flow cells, with a comma-separated label and a tooltip that
 * shows only while the option is disabled.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public class FlowCellsViewModel : PropertyChangedNotifier
	{
		private bool _isEnabled;
		private string _disabledTooltip;

		public static FlowCellsViewModel CreateNone()
		{
			// The empty list lets this option match an empty reference selection through
			// SequenceEqual.
			return new FlowCellsViewModel("None", new List<int>(), null);
		}

		public FlowCellsViewModel(List<int> flowCells) : this(flowCells, null)
		{
		}

		private FlowCellsViewModel(List<int> flowCells, string disabledTooltip) : this(CreateDisplayName(flowCells), flowCells, disabledTooltip)
		{
		}

		private FlowCellsViewModel(string displayName, List<int> flowCells, string disabledTooltip)
		{
			DisplayName = displayName;
			FlowCells = flowCells;
			IsEnabled = true;
			_disabledTooltip = disabledTooltip;
		}

		public static string CreateDisplayName(List<int> flowCells)
		{
			// Example: cells 1 and 3 give the label "1, 3"; an empty list gives an empty string.
			return string.Join(", ", flowCells);
		}

		public string DisplayName { get; }

		public List<int> FlowCells { get; }

		public bool IsEnabled
		{
			get => _isEnabled;
			set
			{
				if (_isEnabled == value)
				{
					return;
				}
				_isEnabled = value;
				RaisePropertyChanged(() => IsEnabled);
				RaisePropertyChanged(() => Tooltip);
			}
		}

		public string Tooltip
		{
			get => IsEnabled ? null : _disabledTooltip;
			// Stores the text without notifying. Changing IsEnabled raises Tooltip, so the shown
			// value updates.
			set => _disabledTooltip = value;
		}
	}
}
