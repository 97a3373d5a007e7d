/*
 * Builds one checkable context-menu entry for a marker definition, based on how the selected
 * curves use it. The item is checked when all or some of the selected curves carry the marker, and
 * the partial case is also dimmed and prefixed with [*]. Invoking the command shows the busy
 * cursor and asks the assignment model to update the selected curves. It passes the usage state
 * the item was built with.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel
{
	public class MarkerAssignmentMenuItemViewModel : MenuItemViewModel
	{
		private readonly CurveMarkerAssignmentModel _assignmentModel;

		public MarkerAssignmentMenuItemViewModel(
			MarkerDefinitionModel markerDefinition, 
			MarkerDefinitionUsageState markerDefinitionUsageState, 
			CurveMarkerAssignmentModel assignmentModel )
		{
			_assignmentModel = assignmentModel;
			Header = CreateMenuItemText( markerDefinition, markerDefinitionUsageState );
			IsCheckable = true;
			IsChecked = GetIsChecked( markerDefinitionUsageState );
			IsDimmed = GetIsDimmed( markerDefinitionUsageState );
			Command = CreateMenuCommand( markerDefinition, markerDefinitionUsageState );
		}

		private DelegateCommand CreateMenuCommand( 
			MarkerDefinitionModel markerDefinition, 
			MarkerDefinitionUsageState markerDefinitionUsageState )
		{
			return new DelegateCommand(
				() =>
				{
					BusyMouseCursor.Show();
					// The usage state was captured when the item was built. The model therefore
					// acts on the state the menu showed, not on a freshly computed one.
					_assignmentModel.UpdateMarkerAssignmentOfSelectedCurves( markerDefinition.Key, markerDefinitionUsageState );
				} );
		}

		public static bool GetIsChecked( MarkerDefinitionUsageState markerDefinitionUsageState )
		{
			return markerDefinitionUsageState == MarkerDefinitionUsageState.AllSelectedCurvesHasThisMarker ||
			       markerDefinitionUsageState == MarkerDefinitionUsageState.SomeSelectedCurvesHasThisMarker;
		}

		public static bool GetIsDimmed( MarkerDefinitionUsageState markerDefinitionUsageState )
		{
			return markerDefinitionUsageState == MarkerDefinitionUsageState.SomeSelectedCurvesHasThisMarker;
		}

		public static string CreateMenuItemText( 
			MarkerDefinitionModel markerDefinition, 
			MarkerDefinitionUsageState markerDefinitionUsageState )
		{
			// Example: a definition named Peak that some selected curves carry gives "[*] Peak".
			// When all or none of them carry it, the text is just "Peak".
			var result = GetIsDimmed( markerDefinitionUsageState ) ? $"[*] {markerDefinition.Name}" : markerDefinition.Name;
			return result;
		}
	}
}
