/*
 * Exercises the simple, the 8-series and the interactive-run positioner on a hotel of 96-well
 * plates. Each test builds cycles whose injection rows fill all eight needles, then calls Position
 * with the cycles, the hotel and the settings. It checks both results: the InjectPosition written
 * back into each row and the wells booked in the hotel. Expected well volumes follow from the 20
 * µl dead volume plus the volumes requested by the rows placed there.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Positioning;
using Xunit;

namespace Solrato.Tests.ControlPositioning
{
    public class PositionersTests
    {
        /// <summary>
        /// Eight needles match the eight vials each test row fills, and NeedleRow reads the same
        /// eight columns back.
        /// </summary>
        private static readonly MultiNeedle EightNeedles = new MultiNeedle(8, 900);

        // 96 wells, needle rows A-H start at A1..A12 ([RackPos]); wells hold 20 dead to 200 µl.
        private static readonly RackDefinition Plate96 = RackDefinitionParser.FromText(
            "[Wells]\nC600=20,200\n[PhysicalWells]\nRA1 H12 1000 1000 0 900 900 C600\n" +
            "[Graphics]\nRA1 H12 1000 1000 0 900 900 C600\n[RackPos]\nRA1 A12\n[Rack]\nName=Plate 96\nType=Sample\n", "PLATE96");

        /// <summary>
        /// Each tray carries two racks of the 96-well plate; HotelPosition counts trays from zero,
        /// while the printed position counts from one, so HotelPosition(0, 0, 0, 0) is shown as
        /// T1R1A1.
        /// </summary>
        private static Hotel NewHotel(int trays) => new Hotel(Enumerable.Range(0, trays)
            .Select(_ => new PositioningTray(new[] { new Rack(Plate96), new Rack(Plate96) })).ToList());

        /// <summary>
        /// Builds a cycle with one injection row of the given volume whose vials hold the solution
        /// name plus the vial index, A0 to A7. Passing a lock both marks the row as locked and
        /// presets its InjectPosition.
        /// </summary>
        private static PositioningCycle Cycle(PositioningGroup group, string solution, double volume, InjectPosition locked = null)
        {
            var row = new PositioningRow(locked != null, volume, PositionRowType.Injection) { Group = group, InjectPosition = locked };
            for (int i = 0; i < 8; i++)
            {
                row.Vials[i] = new PositioningVial(solution + i, PositionRowType.Injection, Enumerable.Empty<PositioningVialVariable>(), true);
            }
            var cycle = new PositioningCycle();
            cycle.Rows.Add(row);
            return cycle;
        }

        /// <summary>
        /// Reads the eight wells under the needle row at a hotel position: the grid row comes from
        /// the position, and the columns run from 0 to 7 in the addressed tray and rack.
        /// </summary>
        private static Vial[] NeedleRow(Hotel hotel, HotelPosition position) =>
            Enumerable.Range(0, 8).Select(column => hotel.Trays[position.TrayIndex][position.RackIndex].Grid[position.Position.Row, column]).ToArray();

        [Fact]
        public void SimplePositioning_PutsEachCycleOnTheNextFreeNeedleRowAndBooksItsWells()
        {
            var group = new PositioningGroup("Samples", PositioningGroupType.Analyte);
            var cycles = new List<PositioningCycle> { Cycle(group, "A", 50), Cycle(group, "B", 2.3) };
            Hotel hotel = NewHotel(1);

            // Cycle A takes the first free needle row and cycle B the next one.
            List<ErrorInfo> errors = new SimplePositioning(EightNeedles).Position(cycles, hotel, new PositioningSettings());

            Assert.Empty(errors);
            HotelPosition second = cycles[1].Rows[0].InjectPosition.HotelPosition;
            Assert.Equal("T1R1A1", cycles[0].Rows[0].InjectPosition.ToString());
            Assert.Equal("T1R1A2", second.ToString());
            Vial[] wells = NeedleRow(hotel, second);
            Assert.All(wells, w => Assert.True(w.IsBooked));
            // A 2.3 µl request books 23 µl in the first well, which is more than the 22.3 µl of
            // dead volume plus request, so the booked volume is not a plain sum.
            Assert.Equal(23, wells[0].Volume);
            Assert.Equal("B7", wells[7].VialContent.Solution);
        }

        [Fact]
        public void SimplePositioning_RefusesACycleLockedOnTwoTraysAndPlacesNothing()
        {
            var group = new PositioningGroup("Samples", PositioningGroupType.Analyte);
            // Both rows of one cycle are locked, one to the first tray and one to the second, and
            // one cycle cannot be served from both.
            PositioningCycle cycle = Cycle(group, "A", 50, new HotelPosition(0, 0, 0, 0));
            cycle.Rows.Add(Cycle(group, "B", 50, new HotelPosition(1, 0, 0, 0)).Rows[0]);
            Hotel hotel = NewHotel(2);

            List<ErrorInfo> errors = new SimplePositioning(EightNeedles).Position(new List<PositioningCycle> { cycle }, hotel, new PositioningSettings());

            Assert.Equal(ErrorType.CycleNotPlaceable, Assert.Single(errors).ErrorType);
            // Refusal is all or nothing: no well on either tray is booked, not even for the row
            // whose lock alone would fit.
            Assert.DoesNotContain(hotel.Trays.SelectMany(t => t).SelectMany(r => r.Vials), v => v.IsBooked);
        }

        [Fact]
        public void SimplePositioning_PlacesTheFreeRowsOfACycleLockedOnlyToABottle()
        {
            var group = new PositioningGroup("Samples", PositioningGroupType.Analyte);
            // This row is locked to the buffer bottle instead of a hotel well; inserting it first
            // leaves the free row at index 1.
            var bottleRow = new PositioningRow(true, 50, PositionRowType.Injection) { Group = group, InjectPosition = new InjectPosition(Bottle.Buffer) };
            for (int i = 0; i < 8; i++)
            {
                bottleRow.Vials[i] = new PositioningVial("Buffer", PositionRowType.Injection, Enumerable.Empty<PositioningVialVariable>(), true);
            }
            PositioningCycle cycle = Cycle(group, "A", 50);
            cycle.Rows.Insert(0, bottleRow);
            Hotel hotel = NewHotel(1);

            List<ErrorInfo> errors = new SimplePositioning(EightNeedles).Position(new List<PositioningCycle> { cycle }, hotel, new PositioningSettings());

            Assert.Empty(errors);
            Assert.Equal("Buffer", cycle.Rows[0].InjectPosition.ToString());
            Assert.Equal("T1R1A1", cycle.Rows[1].InjectPosition.ToString());
            // The free row's vials land in the first needle row of the first rack, with vial 0
            // holding A0.
            Assert.Equal("A0", NeedleRow(hotel, new HotelPosition(0, 0, 0, 0))[0].VialContent.Solution);
        }

        [Fact]
        public void SimplePositioning_PoolsASolutionIntoAWellWithRoomLeft()
        {
            // Pooling is allowed, so the second cycle with the same solution W may share the first
            // cycle's wells.
            var group = new PositioningGroup("Buffer", PositioningGroupType.Analyte) { PoolingAllowed = true };
            var cycles = new List<PositioningCycle> { Cycle(group, "W", 50), Cycle(group, "W", 50) };
            Hotel hotel = NewHotel(1);

            List<ErrorInfo> errors = new SimplePositioning(EightNeedles).Position(cycles, hotel, new PositioningSettings());

            Assert.Empty(errors);
            Assert.Equal(new[] { "T1R1A1", "T1R1A1" }, cycles.Select(c => c.Rows[0].InjectPosition.ToString()));
            // Both 50 µl rows pool into the same wells: 20 dead + 50 + 50 = 120 µl each.
            Assert.All(NeedleRow(hotel, new HotelPosition(0, 0, 0, 0)), w => Assert.Equal(120, w.Volume));
        }

        [Fact]
        public void Solrato8SeriesPositioner_ReportsARowLockedOnATrayBeyondTheDefinedNumberOfTrays()
        {
            // Only one tray is defined, although the hotel built below has two.
            var settings = new PositioningSettings { DefinedNumberOfTrays = 1 };
            PositioningGroup group = settings.GroupForCommand("Inject", "1", PositioningGroupType.Analyte);
            // The row is locked to the tray at index 1, which lies beyond that definition.
            var cycles = new List<PositioningCycle> { Cycle(group, "A", 50, new HotelPosition(1, 0, 0, 0)) };
            Hotel hotel = NewHotel(2);

            List<ErrorInfo> errors = new Solrato8SeriesPositioner().Position(cycles, hotel, settings);

            Assert.NotEmpty(errors);
            // Besides reporting the error, the positioner books nothing anywhere.
            Assert.DoesNotContain(hotel.Trays.SelectMany(t => t).SelectMany(r => r.Vials), v => v.IsBooked);
        }

        [Fact]
        public void Solrato8SeriesPositioner_PlacesCyclesOnTheTrayAndFillsTheHotel()
        {
            var settings = new PositioningSettings();
            PositioningGroup group = settings.GroupForCommand("Inject", "1", PositioningGroupType.Analyte);
            var cycles = new List<PositioningCycle> { Cycle(group, "A", 50), Cycle(group, "B", 50) };
            Hotel hotel = NewHotel(1);

            List<ErrorInfo> errors = new Solrato8SeriesPositioner().Position(cycles, hotel, settings);

            Assert.Empty(errors);
            HotelPosition first = cycles[0].Rows[0].InjectPosition.HotelPosition;
            HotelPosition second = cycles[1].Rows[0].InjectPosition.HotelPosition;
            Assert.NotEqual(first, second);
            Assert.Equal(new[] { "A0", "A7" }, new[] { NeedleRow(hotel, first)[0], NeedleRow(hotel, first)[7] }.Select(w => w.VialContent.Solution));
            // The second cycle sits alone in its wells: 20 dead + 50 = 70 µl.
            Assert.All(NeedleRow(hotel, second), w => Assert.Equal(70, w.Volume));
        }

        [Fact]
        public void Solrato8SeriesPositioner_ReportsACycleThatFitsNowhereAndMarksItNotPositioned()
        {
            var settings = new PositioningSettings();
            PositioningGroup group = settings.GroupForCommand("Inject", "1", PositioningGroupType.Analyte);
            // A single 500 µl request exceeds the 200 µl a well holds, so no position fits.
            var cycles = new List<PositioningCycle> { Cycle(group, "A", 500) };
            Hotel hotel = NewHotel(1);

            List<ErrorInfo> errors = new Solrato8SeriesPositioner().Position(cycles, hotel, settings);

            ErrorInfo error = Assert.Single(errors);
            Assert.Equal(ErrorType.TransferVolumeSimulationFailedGeneric, error.ErrorType);
            Assert.StartsWith("Failed to find positions for all solutions.", error.ErrorMessage);
            // The failure is also stored on the hotel as its global positioning error.
            Assert.Equal(ErrorType.TransferVolumeSimulationFailedGeneric, hotel.GlobalPositioningError.ErrorType);
            // The unplaced row is marked with NoViablePosition, so it can be told apart from a
            // placed row.
            Assert.True(cycles[0].Rows[0].InjectPosition == InjectPosition.NoViablePosition);
        }

        [Fact]
        public void InteractiveRunPositioner_SpreadsRowsOverLeastUsedRowsAndPoolsAPoolingGroup()
        {
            var pooled = new PositioningGroup("Buffer", PositioningGroupType.Wash) { PoolingAllowed = true };
            var single = new PositioningGroup("Samples", PositioningGroupType.Analyte);
            // Two cycles of a wash group that may pool, and one analyte cycle of 10 µl.
            var cycles = new List<PositioningCycle> { Cycle(pooled, "W", 50), Cycle(pooled, "W", 50), Cycle(single, "S", 10) };
            Hotel hotel = NewHotel(1);

            List<ErrorInfo> errors = new InteractiveRunPositioner(EightNeedles).Position(cycles, hotel, new PositioningSettings());

            Assert.Empty(errors);
            // The pooled pair shares the first needle row, and the analyte cycle moves to the
            // second row instead of joining it.
            Assert.Equal(new[] { "T1R1A1", "T1R1A1", "T1R1A2" }, cycles.Select(c => c.Rows[0].InjectPosition.ToString()));
            Assert.All(NeedleRow(hotel, new HotelPosition(0, 0, 0, 0)), w => Assert.Equal(120, w.Volume));
            // The analyte wells hold 20 dead + 10 = 30 µl.
            Assert.Equal(30, NeedleRow(hotel, new HotelPosition(0, 0, 1, 0))[3].Volume);
        }
    }
}
