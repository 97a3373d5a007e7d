/*
 * Lists the two selection modes, ToggleOnClick and LastClicked.
 */
namespace Solrato.Platform20.Common.JalviRo.Api
{
	public enum ChartSelectionMode
	{
		ToggleOnClick,
		LastClicked
	}
}
