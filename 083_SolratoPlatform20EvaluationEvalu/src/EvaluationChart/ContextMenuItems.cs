using System.Collections.Generic;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
	/// <summary>
	/// Creates the list of items for a general context menu for the export functions of a chart.
	/// </summary>
	public class ContextMenuItems
	{
		private readonly List<IMenuItemViewModel> _viewModels;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="viewModels"></param>
		public ContextMenuItems(List<IMenuItemViewModel> viewModels)
		{
			// The list is kept by reference; later changes to it show up in Items.
			_viewModels = viewModels;
		}
		
		internal List<IMenuItemViewModel> Items()
		{
			// Returns the stored list, not a copy.
			return _viewModels;
		}
	}
}
