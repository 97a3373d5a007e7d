using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
	/// <summary>
	/// Creates the general context menu for the charts export options.
	/// </summary>
	public class ChartMenuCreator : IChartMenuCreator
	{
		/// <summary>
		/// Builds a fresh item set for each clipboard passed in, so every chart gets menu items
		/// bound to its own clipboard actions.
		/// </summary>
		private readonly Func<ClipboardActions, ContextMenuItems> _creator;

		/// <summary>
		/// Creator with constructor provided action.
		/// </summary>
		/// <param name="creator"></param>
		public ChartMenuCreator(Func<ClipboardActions, ContextMenuItems> creator)
		{
			_creator = creator;
		}

		///<inheritdoc />
		public List<IMenuItemViewModel> CreateContextMenu(ClipboardActions chartClipboard)
		{
			// Returns the item list itself, not a copy, so callers that change it change the
			// creator's result.
			return _creator(chartClipboard).Items();
		}
	}
}
