/*
 * Describes a single well for display and for drag and drop: tooltip, selection and lock flags,
 * highlight and usage state, editability, content color, and an invalid-drop message.
 */
using Solrato.Platform20.Common.Resources.DragAndDrop;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public interface IMicroplateWellViewModel: IElementDropTargetViewModel, IElementDraggableViewModel
    {
        string Tooltip { get; }
        bool IsSelected { get; set; }
        bool IsLocked { get; set; }
        bool IsHighlighted { get; }
        bool IsDropTarget { get; }
        bool IsUsed { get; }
        bool IsEditable { get; }
        WellColor ContentColor { get; }
        string InvalidDropMessage { get; }
    }
}
