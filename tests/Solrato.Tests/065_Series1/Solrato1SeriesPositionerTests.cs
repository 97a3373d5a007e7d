/*
 * Positions two single-vial cycles with the 1-series positioner on one tray holding two 96-well
 * plates. It checks that each solution gets its own well in the first plate, that the second well
 * holds solution B and is booked, and that exactly two wells are booked across the whole hotel.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Instruments.Series1.Positioning.Engine;
using Xunit;

namespace Solrato.Tests.Series1
{
    public class Solrato1SeriesPositionerTests
    {
        // 96 wells holding 20 dead to 200 µl.
        private static readonly RackDefinition Plate96 = RackDefinitionParser.FromText(
            "[Wells]\nC600=20,200\n[PhysicalWells]\nRA1 H12 1000 1000 0 900 900 C600\n" +
            "[Graphics]\nRA1 H12 1000 1000 0 900 900 C600\n[RackPos]\nRA1 A12\n[Rack]\nName=Plate 96\nType=Sample\n", "PLATE96");

        /// <summary>
        /// Both racks carry the same plate, so the expected rack index 0 shows that the first plate
        /// is chosen.
        /// </summary>
        private static Hotel NewHotel() => new Hotel(new List<PositioningTray> { new PositioningTray(new[] { new Rack(Plate96), new Rack(Plate96) }) });

        /// <summary>
        /// Each cycle has one row sized for one vial, matching the single needle used below, and
        /// its own positioning id; vial 0 carries the solution.
        /// </summary>
        private static PositioningCycle Cycle(int id, PositioningGroup group, string solution, double volume)
        {
            var row = new PositioningRow(false, volume, PositionRowType.Injection, 1) { Group = group, PositioningId = id };
            row.Vials[0] = new PositioningVial(solution, PositionRowType.Injection, Enumerable.Empty<PositioningVialVariable>(), true);
            var cycle = new PositioningCycle();
            cycle.Rows.Add(row);
            return cycle;
        }

        [Fact]
        public void Position_PutsEachSolutionInItsOwnWellOfThePreferredPlateAndBooksIt()
        {
            var settings = new PositioningSettings();
            PositioningGroup group = settings.GroupForCommand("Inject", "1", PositioningGroupType.Analyte);
            var cycles = new List<PositioningCycle> { Cycle(1, group, "A", 50), Cycle(2, group, "B", 30) };
            Hotel hotel = NewHotel();

            List<ErrorInfo> errors = new Solrato1SeriesPositioner(new MultiNeedle(1)).Position(cycles, hotel, settings);

            Assert.Empty(errors);
            HotelPosition first = cycles[0].Rows[0].InjectPosition.HotelPosition;
            HotelPosition second = cycles[1].Rows[0].InjectPosition.HotelPosition;
            // Different solutions must not share a well, so the two positions differ.
            Assert.NotEqual(first, second);
            Assert.Equal(0, first.RackIndex);
            Assert.Equal("B", hotel.GetVial(second).VialContent.Solution);
            Assert.True(hotel.GetVial(second).IsBooked);
            // Counting over all racks confirms that nothing beyond the two placed wells is booked.
            Assert.Equal(2, hotel.Trays.SelectMany(t => t).SelectMany(r => r.Vials).Count(v => v.IsBooked));
        }
    }
}
