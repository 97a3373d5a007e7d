/*
 * Puts one vial of a 96-well plate in a given positioning row type, sets it booked or unbooked
 * with a stored volume of 120, and checks the tooltip the method builder's vial metadata retriever
 * gives for it. A booked vial's tooltip starts with its solution name and ends in a volume text
 * chosen by row type; an unbooked vial gets no tooltip.
 */
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MethodBuilder.Models;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Xunit;

namespace Solrato.Tests.HotelPresentation
{
    /// <summary>
    /// The tray view's vial tooltips (050, as 041's tray view joins them): return positions read
    /// "Empty", wash positions "Full", other booked vials their volume, unbooked vials nothing.
    /// </summary>
    public class HotelPresentationTests
    {
        /// <summary>
        /// Parsed once and shared by all four cases, each of which takes only the rack's first
        /// vial.
        /// </summary>
        private static readonly RackDefinition Plate96 = RackDefinitionParser.FromText(
            "[Wells]\nC600=20,200\n[PhysicalWells]\nRA1 H12 1000 1000 0 900 900 C600\n" +
            "[Graphics]\nRA1 H12 1000 1000 0 900 900 C600\n[RackPos]\nRA1 A12\n[Rack]\nName=Plate 96\nType=Sample\n", "PLATE96");

        [Theory]
        [InlineData(PositionRowType.Injection, true, "Volume: 120 µl")]
        [InlineData(PositionRowType.ReturnPosition, true, "Volume: Empty")]
        [InlineData(PositionRowType.Wash, true, "Volume: Full")]
        [InlineData(PositionRowType.Injection, false, null)]
        public void VialTooltip_ShowsVolumeByRowType(PositionRowType rowType, bool booked, string expectedEnd)
        {
            var vial = new Rack(Plate96).Vials.First();
            vial.VialContent = new PositioningVial("HSA", rowType, Enumerable.Empty<PositioningVialVariable>(), true);
            vial.IsBooked = booked;
            // The volume is 120 in every case, so the "Empty" and "Full" endings show the row type
            // replacing the stored volume, while the injection row shows it as "Volume: 120 µl".
            vial.Volume = 120;

            var tooltip = new MethodVialMetadataRetriever(new NullControlsHandler(false), new MethodBuilderWellColorProvider(), false).GetTooltip(vial);

            // A null expected ending marks the unbooked case, where the retriever returns null
            // instead of a string.
            if (expectedEnd == null)
            {
                Assert.Null(tooltip);
                return;
            }
            Assert.StartsWith("Solution: HSA", tooltip);
            Assert.EndsWith(expectedEnd, tooltip);
        }
    }
}
