/*
 * Acts as a drop target that starts a new positioning group. Any drag is accepted, but on drop
 * only a SubgroupViewModel is passed to the owning PositioningSettingsViewModel's
 * MoveCommandToNewGroup, and any other dropped object is ignored.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings
{
	public class CreateNewGroupViewModel : PropertyChangedNotifier, IElementDropTargetViewModel
	{
		readonly PositioningSettingsViewModel _positioningSettingsViewModel;

		public CreateNewGroupViewModel(PositioningSettingsViewModel positioningSettingsViewModel)
		{
			_positioningSettingsViewModel = positioningSettingsViewModel;
		}

		#region IElementDropTargetViewModel Members

		/// <summary>
		/// Every dragged object is accepted here, so the filtering by type happens only in Drop.
		/// </summary>
		public bool IsValidDropTarget(object dragViewModel)
		{
			return true;
		}

		public void DragEnter(object dragViewModel)
		{
		}

		public void DragLeave(object dragViewModel)
		{
		}

		public void Drop(object dragViewModel)
		{
			var subgroupViewModel = dragViewModel as SubgroupViewModel;
			if (subgroupViewModel == null)
			{
				return;
			}
			_positioningSettingsViewModel.MoveCommandToNewGroup(subgroupViewModel);
		}

		#endregion
	}
}
