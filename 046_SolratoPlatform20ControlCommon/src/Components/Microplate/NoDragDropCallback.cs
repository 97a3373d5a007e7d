/*
 * Implements IPlateDragDropCallback as a do-nothing singleton: a drag never starts, every drop is
 * refused with a fixed message, and Drop ignores its arguments.
 */
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
	public sealed class NoDragDropCallback : IPlateDragDropCallback
	{
		public static NoDragDropCallback Instance { get; } = new NoDragDropCallback();

		private NoDragDropCallback() {}

		public string CanBeDropped(PlateDragData drag, HotelPositionRow destinationPosition)
		{
			return "Drop not supported";
		}
		
		public bool CanStartDrag(PlateDragData potentialDrag)
		{
			return false;
		}

		public void Drop(PlateDragData drag, HotelPositionRow destinationPosition) {}
	}
}
