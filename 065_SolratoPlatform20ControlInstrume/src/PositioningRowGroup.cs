/*
 * Describes what a set of rows has in common: the group order, the direction for walking well
 * groups, the capabilities a well must offer, and whether its rows may pool. It also holds the
 * plate and well affinity tags that filter candidate wells. Both tag lists are required, and null
 * for either throws.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public class PositioningRowGroup
    {
        public PositioningRowGroup(int groupOrder, PositioningDirection positioningDirection, WellGroupingCapabilities requiredCapabilities, bool allowPooling, IEnumerable<string> wellAfinity, IEnumerable<string> plateAfinity)
        {
            GroupOrder = groupOrder;
            PositioningDirection = positioningDirection;
            RequiredCapabilities = requiredCapabilities;
            AllowPooling = allowPooling;
            WellAfinity = wellAfinity ?? throw new ArgumentNullException(nameof(wellAfinity));
            PlateAfinity = plateAfinity ?? throw new ArgumentNullException(nameof(plateAfinity));
        }

        public int GroupOrder { get; }

        public PositioningDirection PositioningDirection { get; }

        public WellGroupingCapabilities RequiredCapabilities { get; }

        public bool AllowPooling { get; }

        public IEnumerable<string> WellAfinity { get; }

        public IEnumerable<string> PlateAfinity { get; }
    }
}
