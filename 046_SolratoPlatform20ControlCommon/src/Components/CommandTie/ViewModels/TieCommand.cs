/*
 * Wraps an ITieCommand as an item in a drag-and-drop list and decides which drops onto it are
 * valid.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;

namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public sealed class TieCommand : PropertyChangedNotifier, IItemsControlDropTargetViewModel
    {
        public ITieCommand Command { get; }

        public bool IsValidDropTarget(object dragViewModel)
        {
            var otherTieCommand = dragViewModel as TieCommand;

            // Rejects anything that is not a TieCommand, a drop onto itself, and any pair where
            // either command is not movable.
            return otherTieCommand != null &&
                   otherTieCommand != this &&
                   otherTieCommand.Command.IsMovable &&
                   this.Command.IsMovable;
        }

        public TieCommand(ITieCommand command)
        {
            Command = command;
        }
    }
}
