/*
 * Decides whether plate positions may be dragged and dropped, and carries out a drop as a swap.
 * Everything booked at the source moves to the target, and everything at the target moves back to
 * the source. CanBeDropped returns null when the move is allowed and a message otherwise. Drop
 * reruns both checks itself before moving anything, then tells the positioning callback that
 * positions changed. All lookups go through the method given at construction.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.ToolDriver.Properties;
using Solrato.Platform20.Control.MdlGeneration;

namespace Solrato.Platform20.Control.ToolDriver.Positioning
{
    public sealed class ToolsPlateCallback : IPlateDragDropCallback
    {
        public ToolsPlateCallback(MdlMethod method, IToolPositioningCallback positioningCallback)
        {
            _method = method ?? throw new ArgumentNullException(nameof(method));
            _positioningCallback = positioningCallback ?? throw new ArgumentNullException(nameof(positioningCallback));
        }

        public string CanBeDropped(PlateDragData drag, HotelPositionRow destinationPosition)
        {
            var oldPosition = drag.DragStartPosition.DefiningPosition;
            var newPosition = destinationPosition.DefiningPosition;

            // Because a drop swaps contents, every check runs both ways: the dragged rows against
            // the target vial, and the target's rows against the source vial.
            var dragged = _method.AllPositionRowsAt(oldPosition).ToList();
            var dropped = _method.AllPositionRowsAt(newPosition).ToList();

            var oldRack = _method.CreateRackWithPositions(oldPosition.GetRackPosition());
            var newRack = _method.CreateRackWithPositions(newPosition.GetRackPosition());

            // Rows with volume 0 are the ones that need a vial type supporting mix, and this is
            // tested in each direction.
            var oldVial = oldRack.GetVial(oldPosition.Position);
            var newVial = newRack.GetVial(newPosition.Position);

            //Compare supportsMix from racks
            if (dragged.Any(r => r.Volume == 0) && !newVial.VialType.IsMixSupported)
            {
                return "Vial does not support mix";
            }

            if (dropped.Any(r => r.Volume == 0) && !oldVial.VialType.IsMixSupported)
            {
                return "Moving will cause the target mix vial to move to a vial that does not support mix";
            }

            // The moved volume plus the vial's minimum must not exceed its maximum. With max 1500,
            // min 50 and dragged volumes 800 and 700, the total is 1550, so the drop is refused.
            var totalVolume = dragged.Select(r => r.Volume).Aggregate(0, (a, b) => a + b);
            if (newVial.MaxVolume < newVial.MinVolume + totalVolume)
            {
                return "Not enough volume in vial";

            }

            var droppedVolume = dropped.Select(r => r.Volume).Aggregate(0, (a, b) => a + b);
            if (oldVial.MaxVolume < oldVial.MinVolume + droppedVolume)
            {
                return "Moving will cause the target contents to exceed the volume of the source vial";
            }

            // Null means the drop is allowed.
            return null;
        }

        /// <summary>
        /// A drag can only begin at a position that has at least one row booked.
        /// </summary>
        public bool CanStartDrag(PlateDragData potentialDrag)
        {
            return _method.AllPositionRowsAt(potentialDrag.DragStartPosition.DefiningPosition).Any();
        }

        public void Drop(PlateDragData drag, HotelPositionRow destinationPosition)
        {
            // Drop may be called without a prior check, so both tests run again. A refused drop
            // changes nothing and raises no notification.
            if(!CanStartDrag(drag) || CanBeDropped(drag, destinationPosition) != null)
                return;

            var dragStartPosition = drag.DragStartPosition;
            var oldPosition = dragStartPosition.DefiningPosition;
            var newPosition = destinationPosition.DefiningPosition;

            // Both lists are materialised before any SetPosition call. Each therefore holds the
            // rows as they were placed before the swap, and rows moved in the first loop are not
            // picked up again.
            var dragged = _method.AllPositionRowsAt(oldPosition).ToList();
            var dropped = _method.AllPositionRowsAt(newPosition).ToList();

            var oldRack = _method.CreateRackWithPositions(oldPosition.GetRackPosition());
            var newRack = _method.CreateRackWithPositions(newPosition.GetRackPosition());
            
            // Source and target hotel position rows, built with the method's needles, are what the
            // rows get reassigned to.
            var oldHotelPosition = oldRack.GetHotelPositionRow(oldPosition.Position, _method.Needles, oldPosition.GetRackPosition());
            var newHotelPosition = newRack.GetHotelPositionRow(newPosition.Position, _method.Needles, newPosition.GetRackPosition());

            // Rows found at the target go back to the source position.
            foreach (var draggedPosition in dropped)
            {
                draggedPosition.SetPosition(oldHotelPosition);
            }

            // Rows from the source go to the target.
            foreach(var droppedPosition in dragged)
            {
                droppedPosition.SetPosition(newHotelPosition);
            }

            // Listeners are told only after both moves have finished.
            _positioningCallback.PositioningChanged();
        }

        private readonly MdlMethod _method;
        private readonly IToolPositioningCallback _positioningCallback;
    }
}
