/*
 * Declares one parameterless call that updates the positioning settings groups.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings
{
	public interface IPositioningSettingsGroupUpdater
	{
		void UpdateGroups();
	}
}
