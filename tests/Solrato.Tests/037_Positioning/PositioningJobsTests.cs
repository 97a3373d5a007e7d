/*
 * Parses rack definition text, in both the sectioned format and the older [POS] format, into
 * wells, graphics and labels. It then works with racks, hotel positions, plate-type changes, tray
 * placement of injection cycles and multi-well sets. Several tests alter SixWellPlate with string
 * replacements to produce errors or variants.
 */
using System;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Xunit;

namespace Solrato.Tests.Positioning
{
    public class PositioningJobsTests
    {
        /// <summary>
        /// Two rows, A and B, of three wells each, with rack positions A1 to A3; the physical wells
        /// are circular and the graphical ones rectangular.
        /// </summary>
        private const string SixWellPlate =
            "[Wells]\n" +
            "C800=10,200\n" +
            "[PhysicalWells]\n" +
            "RA1 B3 1000 2000 0 900 900 C800\n" +
            "[Graphics]\n" +
            "RA1 B3 1000 2000 0 900 900 R700,700\n" +
            "LR1 3 500 2000 0 900\n" +
            "[RackPos]\n" +
            "RA1 A3\n" +
            "[Rack]\n" +
            "Name=Six wells\n" +
            "Type=Sample\n";

        /// <summary>
        /// A 96-well plate from A1 to H12, using the same circular well in both sections.
        /// </summary>
        private static RackDefinition Plate96() => RackDefinitionParser.FromText(
            "[Wells]\nC600=20,200\n[PhysicalWells]\nRA1 H12 1000 1000 0 900 900 C600\n" +
            "[Graphics]\nRA1 H12 1000 1000 0 900 900 C600\n[Rack]\nName=Plate 96\nType=Sample\n", "PLATE96");

        [Fact]
        public void RackDefinitionParser_ReadsWellsGraphicsPositionsAndTexts()
        {
            RackDefinition definition = RackDefinitionParser.FromText(SixWellPlate, "six");

            Assert.Equal("Six wells", definition.Name);
            Assert.Equal(RackType.Sample, definition.RackType);
            Assert.Equal("SIX", definition.FileNameWithoutExtension);
            // Vials come out in name order A1..B3 and RowCount 3 matches the numbers 1 to 3.
            // MaxVialVolume 200 is the second value of C800, and the three labels sit at y 2000,
            // 2900 and 3800, 900 apart. The file name comes back upper-cased.
            Assert.Equal(new[] { "A1", "A2", "A3", "B1", "B2", "B3" }, definition.Vials.Select(v => v.Position.ToString()));
            Assert.Equal(3, definition.RowCount);
            Assert.Equal(200, definition.MaxVialVolume);
            Assert.Equal(new[] { "1", "2", "3" }, definition.RackTexts.Select(t => t.Text));
            Assert.Equal(new[] { 2000, 2900, 3800 }, definition.RackTexts.Select(t => t.Y));

            Vial b2 = definition.Vials.Single(v => v.Name == "B2");
            Assert.Equal(VialShape.Circular, b2.PhysicalDescriptor.VialType.Shape);
            Assert.Equal(VialShape.Rectangular, b2.GraphicalDescriptor.VialType.Shape);
            // B2 is one step from A1 in both directions, so its graphical centre is (1000 + 900,
            // 2000 + 900).
            Assert.Equal(new System.Drawing.Point(1900, 2900), b2.GraphicalCenter);

            var rack = new Rack(definition);
            // The wells listed in [RackPos] define positioning, and they are the same Vial objects
            // that rack.Vials holds.
            Assert.Equal(new[] { "A1", "A2", "A3" }, rack.PositioningDefiningVials.Select(v => v.Name));
            Assert.Same(rack.Vials.GetVial("A2"), rack.PositioningDefiningVials[1]);
        }

        [Fact]
        public void OldRackFormat_PosSectionGivesGridAndReagentStationPrefix()
        {
            // Here [POS] supplies both layouts. The type name is read as ReagentStation with the
            // prefix S, and with no [RackPos] all six wells define positioning.
            RackDefinition definition = RackDefinition.FromText(
                "[Wells]\nC800=10,200\n[POS]\nRA1 B3 1000 2000 0 900 900 C800\n[Rack]\nName=Station\nType=MyReagentStation\n");

            Assert.Equal(RackType.ReagentStation, definition.RackType);
            Assert.Equal("S", definition.RackPositionId);
            Assert.Equal(3, definition.RowCount);
            Assert.Equal(6, new Rack(definition).PositioningDefiningVials.Count);
        }

        /// <summary>
        /// Each row edits the base text to break one rule: a missing name, an unsupported type,
        /// rack positions outside the wells, or graphics that no longer match the physical wells.
        /// The last two rows give an undefined well type and a range whose ends differ in kind.
        /// </summary>
        [Theory]
        [InlineData("Name=Six wells\n", "", "[Rack]Name missing")]
        [InlineData("Type=Sample\n", "Type=CircularReagentStation\n", "Unsupported rack type")]
        [InlineData("RA1 A3\n", "RA1 C1\n", "Not all positions defined in section [RackPos]")]
        [InlineData("LR1", "PC1 2800 2000 0 C800\nLR1", "do not match")]
        [InlineData("B3 1000 2000 0 900 900 C800", "B3 1000 2000 0 900 900 C900", "Missing [Wells]C900 definition")]
        [InlineData("RA1 A3\n", "RA1 B\n", "start and end positions must have the same type")]
        public void RackDefinitionParser_RejectsMalformedDefinitions(string find, string replacement, string expectedMessage)
        {
            string text = SixWellPlate.Replace(find, replacement);

            var exception = Assert.Throws<FileFormatException>(() => RackDefinitionParser.FromText(text, "six"));
            Assert.Contains(expectedMessage, exception.Message);
        }

        [Fact]
        public void Rack_FindsVialsByPrefixedNameAndUnderNeedles()
        {
            // With RackPosition 3, names carry the prefix R3, and GetVial accepts both the
            // prefixed name and lower case.
            var rack = new Rack(RackDefinitionParser.FromText(SixWellPlate, "six")) { RackPosition = 3 };

            Assert.Equal("R3", rack.RackPositionId);
            Assert.Equal("R3B2", rack.GetVial("R3B2").NameInRack);
            Assert.Equal("B2", rack.GetVial("b2").Position.ToString());
            Assert.False(rack.IsVialPresent("C1"));

            // From A1, two needles 900 apart reach A1 and B1. From B1 the second needle would need
            // C1, which this plate lacks.
            Assert.True(rack.TryGetVialsAffectedByNeedles("A1", new MultiNeedle(2, 900), out Vial[] vials));
            Assert.Equal(new[] { "A1", "B1" }, vials.Select(v => v.Name));
            Assert.False(rack.TryGetVialsAffectedByNeedles("B1", new MultiNeedle(2, 900), out _));
        }

        [Fact]
        public void Positions_OrderColumnFirstAndFormatOneBased()
        {
            // Ordering compares the second coordinate first. Text takes the letter from the second
            // coordinate and a one-based number from the first. A hotel position adds T and R
            // numbers, so (0,1) with (2,0) reads T1R2A3.
            Assert.True(new VialPosition(1, 0) < new VialPosition(0, 1));
            Assert.Equal("B3", new VialPosition(2, 1).ToString());
            var hotelPosition = new HotelPosition(new RackPosition(0, 1), new VialPosition(2, 0));
            Assert.Equal("T1R2A3", hotelPosition.ToString());
            Assert.Equal(new RackPosition(0, 1), hotelPosition.GetRackPosition());
            Assert.Equal("T1R2", hotelPosition.GetRackPosition().ToString());
            Assert.Equal(new HotelPosition(0, 1, 2, 0), hotelPosition);
        }

        [Fact]
        public void ChangingPlateType_KeepsOnlySelectedPositionsTheNewPlateHas()
        {
            var sixWells = new Rack(RackDefinitionParser.FromText(SixWellPlate, "six"));
            // The two-well variant only shortens [RackPos] to A1 and A2, so its positioning wells
            // lack A3.
            var twoWells = new Rack(RackDefinitionParser.FromText(SixWellPlate.Replace("RA1 A3\n", "RA1 A2\n"), "two"));
            var changed = new RackPosition(0, 0);
            var other = new HotelPosition(new RackPosition(0, 1), new VialPosition(0, 0));
            var selection = new[]
            {
                new HotelPosition(changed, new VialPosition(0, 0)),
                new HotelPosition(changed, new VialPosition(2, 0)),
                other
            };

            // Positions on the changed rack are kept only where the new plate has them, so A3 is
            // dropped. The position on the other rack comes first in the result.
            var newSelection = PositioningOperations.GetNewSelectionWhenChangingPlateType(selection, changed, sixWells, twoWells).ToList();

            Assert.Equal(new[] { other, new HotelPosition(changed, new VialPosition(0, 0)) }, newSelection);
            // Not all six positioning wells exist on the two-well plate, while the reverse holds.
            Assert.False(PositioningOperations.AllSourcePositionsExistsInTarget(sixWells, twoWells, v => true));
            Assert.True(PositioningOperations.AllSourcePositionsExistsInTarget(twoWells, sixWells, v => true));
        }

        [Fact]
        public void Tray_PlacesCycleRowsInSeparateWellRowsAndBooksTheVials()
        {
            RackDefinition plate = Plate96();
            var settings = new PositioningSettings();
            PositioningGroup group = settings.GroupForCommand("Inject", "1", PositioningGroupType.Analyte);
            var cycle = new PositioningCycle();
            foreach (string solution in new[] { "Sample A", "Sample B" })
            {
                // Each row injects 50 from its own solution, and both rows share one analyte group
                // taken from the settings.
                var row = new PositioningRow(false, 50, PositionRowType.Injection) { Group = group };
                row.Vials[0] = new PositioningVial(solution, PositionRowType.Injection, Enumerable.Empty<PositioningVialVariable>(), true);
                cycle.Rows.Add(row);
            }
            var tray = new Tray(plate, plate, new CustomReagent(new EmptyPositioningVial()), settings);

            // Placing the cycle succeeds, and FillActualHotel writes the bookings into the first
            // rack of a separate tray.
            Assert.True(tray.PlaceUnlockedCycle(cycle, false));
            var positioningTray = new PositioningTray(new[] { new Rack(plate), new Rack(plate) });
            tray.FillActualHotel(positioningTray, 0);

            HotelPosition first = cycle.Rows[0].InjectPosition.HotelPosition;
            HotelPosition second = cycle.Rows[1].InjectPosition.HotelPosition;
            Assert.Equal(new RackPosition(0, 0), first.GetRackPosition());
            Assert.NotEqual(first.Position, second.Position);
            Vial booked = positioningTray[0].Grid[first.Position.Row, 0];
            Assert.True(booked.IsBooked);
            Assert.Equal("Sample A", booked.VialContent.Solution);
            // The booked vial holds 70, more than the 50 the row injects.
            Assert.Equal(70, booked.Volume);
        }

        [Fact]
        public void RackDefinitionParser_PairsWellsWhoseScreenLayoutRunsTheOtherWay()
        {
            // The screen rows run upwards, so the graphical A1 lies in another grid row than the physical A1.
            RackDefinition definition = RackDefinitionParser.FromText(SixWellPlate.Replace("RA1 B3 1000 2000 0 900 900 R700,700", "RA1 B3 1000 2000 0 900 -900 R700,700"), "six");

            // With a negative graphical step the well names and their order still match the
            // physical layout.
            Assert.Equal(new[] { "A1", "A2", "A3", "B1", "B2", "B3" }, definition.Vials.Select(v => v.Position.ToString()));
        }

        [Fact]
        public void PositioningTray_ListsTheEightWellsOfTheSelectedWellsColumnSet()
        {
            RackDefinition plate = RackDefinitionParser.FromText(
                "[Wells]\nC600=20,200\n[PhysicalWells]\nRA1 X1 1000 1000 0 450 450 C600\n" +
                "[Graphics]\nRA1 X1 1000 1000 0 450 450 C600\n[Rack]\nName=Strip 24\nType=Sample\n", "STRIP24");
            var tray = new PositioningTray(new[] { new Rack(plate), new Rack(plate) });

            // Column F (index 5) of 24 columns: every third column from C.
            var wells = tray.GetVialListFromPosition(0, new VialPosition(0, 5));

            // F is index 5, and 5 mod 3 = 2 selects the set starting at C, whose index is 2; 24
            // columns / 3 = 8 wells in the one row.
            Assert.Equal(new[] { "C1", "F1", "I1", "L1", "O1", "R1", "U1", "X1" }, wells.Select(v => v.Name));
        }
    }
}
