/*
 * Internal callback for vial drag and drop and selection. It produces drag data when a drag starts
 * on a vial, checks and performs drops onto a destination vial, and sets or toggles the selection
 * of positions.
 */
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    internal interface IVialDragDropCallback
    {
        PlateDragData DragStartedOnVial(HotelPosition vial);
        void DropOnVial(HotelPosition destinationVial, PlateDragData dragData);
        string CanBeDropped(HotelPosition destinationVial, PlateDragData dragData);
        bool CanStartDrag(PlateDragData potentialDrag);
        void Select(HotelPosition position);
        void AddOrRemoveFromSelection(HotelPosition position);
    }
}
