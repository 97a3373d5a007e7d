/*
 * Supplies the shared observable command list and reorders it once a move is approved.
 */
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public interface ITieCommandsProvider
    {
        ObservableCollection<TieCommand> TieCommands { get; }
        void MoveCommand(int fromIndex, int toIndex);
    }
}
