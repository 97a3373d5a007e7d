/*
 * Supplies per-vial display data for plate views from the method's bookings: a color per content
 * type, a tooltip and mix status. Colors are handed out on first use and remembered in _colors, so
 * they depend on the order in which this instance first sees each content type. GxP lock and
 * return-position queries answer false for every vial.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MdlGeneration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.ToolDriver.Positioning
{
    public sealed class ToolsVialMetadataRetriever : IWellMetadataRetriever
    {
        public ToolsVialMetadataRetriever(MdlMethod method)
        {
            _method = method ?? throw new ArgumentNullException(nameof(method));
        }

        /// <summary>
        /// Unbooked vials and positions without a content type stay white. Otherwise the first row
        /// at the vial's position decides the type.
        /// </summary>
        public WellColor GetColor(Vial vial, RackPosition rackPosition)
        {
            if (!vial.IsBooked)
            {
                return WellColor.WhiteBrush;
            }

            var contentType = _method
                .AllPositionRowsAt(new HotelPosition(rackPosition, vial.Position))
                .FirstOrDefault()?.ContentType;

            if (contentType == null)
            {
                return WellColor.WhiteBrush;
            }

            // A new content type takes the next palette index: the first type seen gets index 0
            // and the second index 1, while a repeated type reuses its stored color. Type names
            // are compared case-sensitively.
            if (!_colors.TryGetValue(contentType, out var color))
            {
                color = WellColors.WellColorByIndex(_colors.Count);
                _colors[contentType] = color;
            }

            return color;
        }

        public string GetTooltip(Vial vial)
        {
            // Unbooked vials get no tooltip. Booked ones show their volume in µl, except mix
            // positions.
            switch (vial.VialContent.PositionRowType)
            {
                case PositionRowType.MixPosition:
                    // Passing -1 instead of a volume makes the tooltip show the given label.
                    return vial.IsBooked ? ContentToolTip.Create(vial.VialContent, -1, "Empty") : null;

                default:
                    return vial.IsBooked ? ContentToolTip.Create(vial.VialContent, vial.Volume, "µl") : null;
            }
        }

        public bool IsGxpLocked(Vial vial)
        {
            return false;
        }

        public bool IsMix(Vial vial)
        {
            return vial.VialContent.PositionRowType == PositionRowType.MixPosition;
        }

        public bool IsReturnPosition(Vial vial)
        {
            return false;
        }

        private readonly MdlMethod _method;
        /// <summary>
        /// Maps content type to color for the lifetime of this instance and is never cleared.
        /// </summary>
        private readonly Dictionary<string, WellColor> _colors = new Dictionary<string, WellColor>();
    }
}
