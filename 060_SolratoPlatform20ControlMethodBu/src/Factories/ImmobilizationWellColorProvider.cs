/*
 * Picks a display colour for each vial by checking in order: not booked, unused-position group,
 * unused channel, no group, then a fixed colour by group type. Only after all of those does it
 * fall back to a per-content colour that cycles through a twelve-entry palette. Assigned colours
 * are remembered per instance, so one provider keeps a vial content's colour stable across
 * repeated calls.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    using System.Collections.Generic;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.RackPositions;
    using Solrato.Platform20.Control.Common.Components.Microplate;

    /// <summary>
    /// A well color provider for the Immobilization Mehtod
    /// </summary>
    public sealed class ImmobilizationWellColorProvider : IWellColorProvider
    {
        /// <summary>
        /// The palette is cycled by ColorIndex, so the thirteenth distinct content wraps back to
        /// Aqua.
        /// </summary>
        private static IReadOnlyList<WellColor> Colors { get; } = new List<WellColor>
        {
            WellColor.Aqua,
            WellColor.Bisque,
            WellColor.Blue,
            WellColor.Fuchsia,
            WellColor.HotPink,
            WellColor.LightCyan,
            WellColor.Magenta,
            WellColor.Orange,
            WellColor.PaleVioletRed,
            WellColor.PaleTurquoise,
            WellColor.Peru,
            WellColor.Plum
        };

        /// <summary>
        /// These group types get a fixed colour that takes precedence over the palette, and they
        /// never consume a palette slot.
        /// </summary>
        private static IReadOnlyDictionary<PositioningGroupType, WellColor> DirectColors { get; } = new Dictionary<PositioningGroupType, WellColor>
        {
            { PositioningGroupType.Wash, WellColor.Gold },
            { PositioningGroupType.MethodBuilderReagentLoading, WellColor.Gold }
        };

        private int ColorIndex { get; set; }

        /// <summary>
        /// Keyed by the vial content rather than by the vial, so vials sharing one content share
        /// one colour.
        /// </summary>
        private Dictionary<PositioningVial, WellColor> BookedColors { get; } = new Dictionary<PositioningVial, WellColor>();

        /// <inheritdoc/>
        public WellColor GetColor(Vial vial, MethodRunInjectionControlType controlType)
        {
            if (!vial.IsBooked)
            {
                return WellColor.White;
            }

            if (vial.Group?.GroupType == PositioningGroupType.MethodBuilderUnusedPosition)
            {
                return WellColor.LightGray;
            }

            // A booked vial whose channel is unused is greyed out before any group-based colouring
            // applies.
            if (!vial.VialContent.IsChannelUsed)
            {
                return vial.Group?.GroupType == PositioningGroupType.MethodBuilderUnusedPosition ? WellColor.LightGray : WellColor.DarkGray;
            }

            // A group is only needed from here on, so a booked, channel-used vial without one gets
            // its own colour.
            if (vial.Group == null)
            {
                return WellColor.MediumSeaGreen;
            }

            if (DirectColors.TryGetValue(vial.Group.GroupType, out WellColor color))
            {
                return color;
            }

            // A repeat content returns its stored colour without advancing ColorIndex. For
            // example, contents X, Y, X get Aqua, Bisque, Aqua, and the next new content gets
            // Blue.
            if (!this.BookedColors.TryGetValue(vial.VialContent, out color))
            {
                color = Colors[this.ColorIndex++ % Colors.Count];
                this.BookedColors.Add(vial.VialContent, color);
            }

            return color;
        }
    }
}
