namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.RackPositions;
    using Solrato.Platform20.Control.Common.Components.Microplate;

    /// <summary>
    /// A well color provider for the MethodBuilder
    /// </summary>
    public sealed class MethodBuilderWellColorProvider : IWellColorProvider
    {
        /// <inheritdoc/>
        public WellColor GetColor(Vial vial, MethodRunInjectionControlType controlType)
        {
            // Wells that are not booked are always white, whatever their group or control type.
            if (!vial.IsBooked)
            {
                return WellColor.WhiteBrush;
            }

            // A booked well whose channel is unused takes the default colour. Control colours never
            // apply to such a well.
            if (!vial.VialContent.IsChannelUsed)
            {
                return WellColor.DefaultWellColor;
            }

            switch (controlType)
            {
                case MethodRunInjectionControlType.PositiveControl:
                    return WellColor.PositiveControlWellColor;
                case MethodRunInjectionControlType.NegativeControl:
                    return WellColor.NegativeControlWellColor;
                case MethodRunInjectionControlType.BlankControl:
                    return WellColor.BlankWellColor;
                default:
                    // Any other control type takes the colour of the well's group.
                    return WellColoring.ColorFor(vial.Group);
            }
        }
    }
}
