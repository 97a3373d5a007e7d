/*
 * Holds the order for walking well groups and wells as a value. GetWellsInDirection returns the
 * groups unchanged when WellGroupDirection is Ascending and reversed otherwise, so any other value
 * acts as descending.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public readonly struct PositioningDirection
    {
        public PositioningDirection(Direction wellGroupDirection, Direction wellDirection)
        {
            WellGroupDirection = wellGroupDirection;
            WellDirection = wellDirection;
        }

        public Direction WellGroupDirection { get; }

        public Direction WellDirection { get; }

        public IEnumerable<PositioningWellGroup> GetWellsInDirection(IEnumerable<PositioningWellGroup> groups)
        {
            if (WellGroupDirection == Direction.Ascending)
            {
                return groups;
            }
            return groups.Reverse();
        }
    }
}
