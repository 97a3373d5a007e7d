/*
 * Handles plate drags: decides whether one may start, checks a hotel-row destination, and performs
 * the drop.
 */
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public interface IPlateDragDropCallback
    {
        bool CanStartDrag(PlateDragData potentialDrag);
        string CanBeDropped(PlateDragData drag, HotelPositionRow destinationPosition);
        void Drop(PlateDragData drag, HotelPositionRow destinationPosition);
    }
}
