/*
 * Declares one call that refreshes the groups and then scrolls to the last one.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings
{
	public interface IRefreshAndScroll
	{
		void RefreshGroupsAndScrollToLast();
	}
}
