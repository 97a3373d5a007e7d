/*
 * Lets flow-path view models ask their owner about flow-cell usage and approve command moves.
 */
namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public interface IFlowPathViewModelCallback
    {
        bool IsFlowCellInUse(int flowCellNumber);
        bool IsFlowCellRef(int flowCellNumber);
        bool CommandMoved(int fromIndex, int toIndex);
    }
}
