/*
 * Declares one callback that receives an inject position to select.
 */
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
	public interface IPositionSelector
	{
		void SelectPosition(InjectPosition position);
	}
}
