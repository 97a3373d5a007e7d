/*
 * Tests MdlMethod against a 96-well sample plate: generating MDL from sub-methods whose POS lines,
 * variables and buffers are substituted into their bodies, rejecting unresolved variables or
 * positions on more than one tray, and booking rack wells that several sub-methods share.
 */
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MdlGeneration;
using Xunit;

namespace Solrato.Tests.MdlGeneration
{
    public class MdlMethodTests
    {
        /// <summary>
        /// Eight solutions, one per row of the booked column.
        /// </summary>
        private const string Solutions = "Content=S1,S2,S3,S4,S5,S6,S7,S8";

        // 96 wells, needle rows A-H start at A1..A12 ([RackPos]); wells hold 20 dead to 200 µl.
        private static RackDefinition Plate96() => RackDefinitionParser.FromText(
            "[Wells]\nC600=20,200\n[PhysicalWells]\nRA1 H12 1000 1000 0 900 900 C600\n" +
            "[Graphics]\nRA1 H12 1000 1000 0 900 900 C600\n[RackPos]\nRA1 A12\n[Rack]\nName=Plate 96\nType=Sample\n", "PLATE96");

        private static MdlMethod NewMethod() => new MdlMethod(Plate96(), null, new MultiNeedle(8, 900));

        [Fact]
        public void GenerateMethod_WritesTraysAndSubstitutesPositionsVariablesAndBuffers()
        {
            MdlMethod method = NewMethod();
            // The definition declares a sample position, variables Flow, Buffer1 and Buffer2, and
            // an APROG block; the body uses $(...) placeholders.
            method.CreateSubMethod("Inject", "  INJECT $(Sample) $(Buffer1)$(Buffer2) $(User)",
                "POS:Sample=x;Pos=T1R1A2;Vol=50;" + Solutions + "\nFlow=30\nBuffer1=B1\nBuffer2=B2\nAPROG Inject\n  FLOW $(Flow)");
            method.AddInputVariable("User", "first");
            // Adding User twice keeps the last value, so "last" appears in the output.
            method.AddInputVariable("User", "last");

            string mdl = method.GenerateMethod(1);

            Assert.Contains("DEFINE TRAYS\n 1 PLATE96 None \n", mdl.Replace("\r\n", "\n"));
            Assert.Contains("FLOW 30", mdl);
            Assert.Contains("  INJECT T1R1A2 B1 last", mdl);
            // Only B1 is written for the adjacent $(Buffer1)$(Buffer2) pair, and B2 appears
            // nowhere in the output.
            Assert.DoesNotContain("B2", mdl);
        }

        [Theory]
        [InlineData("POS:Sample=x;Pos=T1R1A2;Vol=50\nUSE $(Missing)", "Unknown variable $(Missing) in MDL method.")]
        [InlineData("POS:A=x;Pos=T2R1A1;Vol=5\nPOS:B=x;Pos=T1R1A2;Vol=5", "The following tray positions where used: 1, 2")]
        public void GenerateMethod_RejectsUnresolvedVariablesAndSeveralTrays(string definition, string expectedMessage)
        {
            MdlMethod method = NewMethod();
            method.CreateSubMethod("Step", string.Empty, definition);

            var exception = Assert.Throws<MdlGenerationException>(() => method.GenerateMethod(4));
            Assert.Contains(expectedMessage, exception.Message);
        }

        [Fact]
        public void CreateRackWithPositions_BooksSharedWellsWithSummedVolumeAndMovesRowsToTheNeedleRow()
        {
            MdlMethod method = NewMethod();
            // Two sub-methods book the same well A3, with 100 and 50 µl.
            method.CreateSubMethod("One", null, "POS:Std=x;Pos=T1R1A3;Vol=100;" + Solutions);
            method.CreateSubMethod("Two", null, "POS:Std=x;Pos=T1R1A3;Vol=50;" + Solutions);

            Rack rack = method.CreateRackWithPositions(new RackPosition(0, 0));

            // The grid's first index is the plate column (A3 gives 2), and the eight vials down
            // that column are read.
            Vial[] row = Enumerable.Range(0, 8).Select(column => rack.Grid[2, column]).ToArray();
            Assert.All(row, vial => Assert.True(vial.IsBooked));
            // Each vial holds 170 µl: the 100 and 50 µl bookings summed, plus the 20 µl dead
            // volume.
            Assert.All(row, vial => Assert.Equal(170, vial.Volume));
            Assert.Equal("S2", row[1].VialContent.Solution);
            // The neighbouring column stays unbooked.
            Assert.False(rack.Grid[3, 0].IsBooked);
            // The first row's second position is reported as B3, one row down from the needle row
            // that starts at A3.
            Assert.Equal("T1R1B3", method.AllPositionRows().First().Positions[1].InjectPosition.ToString());
            Assert.Equal(2, method.AllPositionRowsAt(new HotelPosition(0, 0, 2, 7)).Count());
        }
    }
}
