/*
 * Turns a positioning group into a microplate well colour. The adapter builds a throwaway vial
 * that carries the group, an empty content with its channel marked used, and a booked flag. It
 * then asks the wrapped well colour provider to colour that vial with no injection control type.
 * The null variant returns white for any group through one shared instance.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using System.Drawing;
using RackPositions = Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
    public sealed class GroupColorProviderAdapter : IGroupColorProvider
    {
        /// <summary>
        /// One descriptor per adapter instance, shared by every vial that GetColorFor builds.
        /// </summary>
        private RackPositions.VialDescriptor VialDescriptor { get; } = new RackPositions.VialDescriptor(Point.Empty, new RackPositions.CircularVial("C100", 100));

        public GroupColorProviderAdapter(IWellColorProvider wellColorProvider)
        {
            WellColorProvider = wellColorProvider ?? throw new System.ArgumentNullException(nameof(wellColorProvider));
        }

        private IWellColorProvider WellColorProvider { get; }

        public Control.Common.Components.Microplate.WellColor GetColorFor(PositioningGroup group)
        {
            // A new vial is built on each call, so nothing from one group's lookup carries into
            // the next.
            RackPositions.Vial vial = new RackPositions.Vial("", VialDescriptor)
            {
                Group = group,
                VialContent = new EmptyPositioningVial() { IsChannelUsed = true},
                IsBooked = true
            };

            return WellColorProvider.GetColor(vial, MethodRunInjectionControlType.None);
        }
    }

    public sealed class NullGroupColorProvider : IGroupColorProvider
    {
        /// <summary>
        /// The private constructor leaves Instance as the only object of this type.
        /// </summary>
        private NullGroupColorProvider()
        {
        }

        public static NullGroupColorProvider Instance { get; } = new NullGroupColorProvider();

        public Control.Common.Components.Microplate.WellColor GetColorFor(PositioningGroup group) => Control.Common.Components.Microplate.WellColor.WhiteBrush;
    }
}
