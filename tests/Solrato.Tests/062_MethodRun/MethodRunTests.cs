/*
 * Tests of the method run engine. CreateManager builds a CommandManager from CommandIni plus any
 * extra ini sections. Load parses MDL text into an MdlMethod, and CreateRunContext gives compiled
 * commands a context with links to no instrument. Most tests load MDL, check ErrorList and compile
 * the main block's commands; others drive the dip reader, time adjustment, curves, the simulator
 * table, the despiker, callback commands, trays, and a firmware process directly. Managers are
 * disposed by using blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.DataProcessing;
using Solrato.Platform20.Control.MethodRun.DynamicCommands;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.FlowSystem;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.RackHandling;
using Solrato.Platform20.Control.MethodRun.SignalProcessing;
using Solrato.Platform20.Control.MethodRun.Simulator;
using Xunit;
using static Solrato.Tests.TestHelpers;

namespace Solrato.Tests.MethodRun
{
    public class MethodRunTests
    {
        /// <summary>
        /// The commands the run requires (the SWEEP curve, FLOW and DETECTION) and MIX, which turns
        /// into "Mix -v&lt;volume&gt; -n&lt;cycles&gt;" and whose runtime formulas count the mixes
        /// of the run in a state variable.
        /// </summary>
        private const string CommandIni =
            "[Curve:SWEEP]\n" +
            "CurveName1=Fc%PRM1%\n" +
            "xAxis=Time|s\n" +
            "yAxis=Response|RU\n" +
            "CurveType=1\n" +
            "[FLOW]\n" +
            "PRM1=INT 1 100\n" +
            "CmdAlias=Flow %PRM1%\n" +
            "TIME=No\n" +
            "[DETECTION]\n" +
            "PRM1=STR 20\n" +
            "CmdAlias=Detection %PRM1%\n" +
            "TIME=No\n" +
            "[MIX]\n" +
            "PRM1=INT 1 10\n" +
            "PRM2=REAL 0 100\n" +
            "CmdAlias=Mix -v%PRM2% -n%PRM1%\n" +
            "TIME=No\n" +
            "[MIX Formulas]\n" +
            "Count=SetState(\"mixes\", GetState(\"mixes\", 0) + 1)\n" +
            "Time=Count * 10 * PRM1\n" +
            "Buffer=PRM2\n";

        private static MethodRunManager CreateManager(string extraIni = "")
        {
            // Extra sections are appended after CommandIni, so one reader sees the shared commands
            // and the test's own.
            var commands = new CommandManager(new StringReader(CommandIni + extraIni));
            return new MethodRunManager(commands);
        }

        private static MdlMethod Load(MethodRunManager manager, string mdl)
        {
            return manager.LoadMethod(new StringReader(mdl), new InitialPrerunState());
        }

        /// <summary>A run context as the run engine builds it, over links not connected to any instrument.</summary>
        private static RunContext CreateRunContext(MethodRunManager manager, MdlMethod method)
        {
            // RunContext takes eight links, one per argument, so eight are created.
            var links = Enumerable.Range(0, 8).Select(i => new InstrumentLink(false)).ToArray();
            // CurrentCommandBlock is set to Main because the tests compile commands of the main
            // block.
            return new RunContext(manager, manager, method, links[0], links[1], links[2], links[3], links[4], links[5], links[6], links[7],
                new MethodDataProcessor(manager, method)) { CurrentCommandBlock = method.Main };
        }

        [Fact]
        public void MethodStepCompilesToItsInstrumentCommand()
        {
            using (var manager = CreateManager())
            {
                var method = Load(manager, "MAIN\n  MIX 3 12.5\nEND\n");

                Assert.Empty(method.ErrorList);
                var context = CreateRunContext(manager, method);
                // Main holds "MethPrep" ahead of the one MIX step. MIX 3 12.5 fills PRM1=3 and
                // PRM2=12.5 into "Mix -v%PRM2% -n%PRM1%", giving "Mix -v12.5 -n3".
                Assert.Equal(new[] { "MethPrep", "Mix -v12.5 -n3" }, method.Main.CommandList.Select(c => c.Compile(context)));
            }
        }

        [Theory]
        [InlineData("MAIN\n  MIX 11 12.5\nEND\n", 2)]
        [InlineData("MAIN\n  STIR 3\nEND\n", 2)]
        [InlineData("  MIX 3 12.5\nMAIN\nEND\n", 1)]
        public void MethodErrorsAreReportedWithTheirLine(string mdl, int line)
        {
            using (var manager = CreateManager())
            {
                var method = Load(manager, mdl);

                var error = Assert.Single(method.ErrorList);
                Assert.Equal(line, error.LineNumber);
            }
        }

        [Fact]
        public void RuntimeEstimateEvaluatesTheFormulasWithStateKeptAcrossCommands()
        {
            using (var manager = CreateManager())
            {
                var method = Load(manager, "MAIN\n  MIX 2 12.5\n  MIX 1 7\nEND\n");

                Assert.Empty(method.ErrorList);
                // The first MIX is the first mix: 1*10*2; the second the second: 2*10*1.
                Assert.Equal(40, method.RuntimeAndBufferEstimates.Runtime);
                // Buffer=PRM2 adds 12.5 and 7, which is 19.5, and the estimate is expected to read
                // 19.
                Assert.Equal(19, method.RuntimeAndBufferEstimates.Buffer);
            }
        }

        [Fact]
        public void NotifyStepEchoesItsMessageIdAndTheEchoComesBackAsTheMessage()
        {
            using (var manager = CreateManager())
            {
                var method = Load(manager, "MAIN\n  NOTIFY \"Plate loaded\"\nEND\n");
                Assert.Empty(method.ErrorList);
                var context = CreateRunContext(manager, method);
                var notified = new List<string>();
                manager.Notified += (s, e) => notified.Add(e.Message);

                var script = method.Main.CommandList.Last().Compile(context);
                // The compiled script echoes "NOTIFY 0", an id, not the message text.
                Assert.Equal("Echo -r0. NOTIFY 0", script);
                // The text from "NOTIFY" on is fed back as the instrument's echo would return it.
                Assert.True(context.DataProcessor.TryAddAProgControlData(script.Substring(script.IndexOf("NOTIFY", StringComparison.Ordinal))));

                // The test pumps the dispatcher until one message arrives, waiting at most 10000.
                Assert.True(RunDispatcherUntil(() => notified.Count == 1, 10000));
                Assert.Equal("Plate loaded", notified[0]);
            }
        }

        [Fact]
        public void DipReadingIsAssembledFromItsHeaderAndDataLines()
        {
            var table = new InstrumentStringTable();
            var processor = new ReadDipDataProcessor(table);
            // The header refers to the reading's name by this table id.
            var id = table.AddString("Spot 2");

            // The header gives the id, APROG and Normalized. Each line before the end marker
            // returns null.
            Assert.Null(processor.AddDipData(3, $"NewDip>{id} APROG Normalized"));
            // "r5;K1;C2" gives diode row 5, channel 1 and flow cell 2. The values continue on the
            // next line.
            Assert.Null(processor.AddDipData(3, "r5;K1;C2=10 20 30"));
            Assert.Null(processor.AddDipData(3, "40 -50"));
            var ready = processor.AddDipData(3, "%END_OF_DATA");

            Assert.Equal("Spot 2", ready.Name);
            Assert.Equal(3, ready.Cycle);
            var dip = Assert.Single(ready.Dips);
            Assert.True(dip.IsNormalized);
            Assert.Equal(5, dip.DiodeRow);
            Assert.Equal(1, dip.FlowChannel);
            Assert.Equal(2, dip.FlowCell);
            Assert.Equal(new[] { 10, 20, 30, 40, -50 }, dip.DiodeValues);
            // A second end marker with no new header returns null, because the earlier reading has
            // already been handed out.
            Assert.Null(processor.AddDipData(3, "%END_OF_DATA"));
        }

        /// <summary>
        /// Cases: the correction mode is missing, "Smoothed" is not an accepted mode, and id 7 is
        /// not in a table that holds one string.
        /// </summary>
        [Theory]
        [InlineData("NewDip>0 MAIN", MethodRunExitCode.ReadDipHeaderInvalidNumberOfArgs)]
        [InlineData("NewDip>0 MAIN Smoothed", MethodRunExitCode.ReadDipHeaderInvalidCorrectionMode)]
        [InlineData("NewDip>7 MAIN Raw", MethodRunExitCode.InvalidInstrumentStringTableId)]
        public void BadDipHeaderEndsTheReadingWithItsExitCode(string header, MethodRunExitCode expected)
        {
            var table = new InstrumentStringTable();
            table.AddString("Spot 1");
            var processor = new ReadDipDataProcessor(table);

            var exception = Assert.Throws<MethodRunException>(() => processor.AddDipData(1, header));

            Assert.Equal(RunTimeError.Create(expected), exception.ExitCode);
        }
        [Fact]
        public void ReadDipStepAnnouncesAHeaderTheDipReaderAccepts()
        {
            using (var manager = CreateManager())
            {
                var method = Load(manager, "MAIN\n  ReadDip \"Before\" -R5\nEND\n");
                Assert.Empty(method.ErrorList);
                var context = CreateRunContext(manager, method);

                var script = method.Main.CommandList.Last().Compile(context);
                var header = script.Split('\n')[0];
                Assert.StartsWith("Echo -r0. NewDip>", header);
                var reader = new ReadDipDataProcessor(context.DataProcessor.StringTable);
                // The "Echo -r0. " prefix is removed, leaving the text the instrument echoes back.
                reader.AddDipData(1, header.Substring("Echo -r0. ".Length));
                reader.AddDipData(1, "r5=1 2 3");

                // The name is resolved through the context's string table, where compiling put
                // "Before".
                Assert.Equal("Before", reader.AddDipData(1, "%END_OF_DATA").Name);
            }
        }

        [Theory]
        [InlineData(AProgTimeAdjustment.None, "1:02:03", "150")]
        [InlineData(AProgTimeAdjustment.Seconds, "3723", "150")]
        [InlineData(AProgTimeAdjustment.HHMMSS, "1:02:03", "2:30")]
        public void AdjustMethodRewritesAProgTimes(AProgTimeAdjustment adjustment, string first, string second)
        {
            // lines[4] and lines[5] are the two APROG lines, timed 1:02:03 and 150. Seconds turns
            // 1:02:03 into 3600+120+3 = 3723 and leaves 150. HHMMSS turns 150 into 2:30 and leaves
            // 1:02:03.
            const string mdl = "MAIN\n  APROG a\nEND\nDEFINE APROG a\n1:02:03 MIX 3 12.5\n 150 MIX 1 2\nEND\n";

            var lines = MethodRunManager.AdjustMethod(new StringReader(mdl), new MethodAdjustArguments { TimeAdjustment = adjustment })
                .Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Equal(first, lines[4].Trim().Split(' ')[0]);
            Assert.Equal(second, lines[5].Trim().Split(' ')[0]);
        }

        [Theory]
        [InlineData(AProgTimeAdjustment.Seconds, "-90")]
        [InlineData(AProgTimeAdjustment.HHMMSS, "-90")]
        public void AdjustMethodKeepsTheSignOfANegativeAProgTimeForEverySegment(AProgTimeAdjustment adjustment, string expected)
        {
            // With Seconds, -1:30 must become -(60+30) = -90, not -60+30 = -30.
            const string mdl = "MAIN\n  APROG a\nEND\nDEFINE APROG a\n-1:30 MIX 3 12.5\nEND\n";

            var lines = MethodRunManager.AdjustMethod(new StringReader(mdl), new MethodAdjustArguments { TimeAdjustment = adjustment })
                .Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Equal(expected, lines[4].Trim().Split(' ')[0]);
        }

        [Fact]
        public void AProgTimeKeepsTheLeadingZerosOfItsDecimals()
        {
            // "10.05" must read as 10.05, not 10.5.
            Assert.True(TimeControlParameter.TryParseTime("10.05", out var time));

            Assert.Equal(10.05, time.DecimalTime, 6);
        }

        [Fact]
        public void CommandIniKeysMayHaveSpacesAroundTheEqualsSign()
        {
            // The STIR section writes its keys with spaces around '='.
            using (var manager = CreateManager("[STIR]\nPRM1 = INT 1 10\nCmdAlias = Stir -n%PRM1%\nTIME = No\n"))
            {
                var method = Load(manager, "MAIN\n  STIR 3\nEND\n");

                Assert.Empty(method.ErrorList);
                Assert.Equal("Stir -n3", method.Main.CommandList.Last().Compile(CreateRunContext(manager, method)));
            }
        }

        [Fact]
        public void CommandAliasUpperCasesOnlyItsFlagVariables()
        {
            using (var manager = CreateManager("[PAUSE]\nFLAG1=S INT 1 100\nCmdAlias=Pause -s%s%\nTIME=No\n"))
            {
                var method = Load(manager, "MAIN\n  PAUSE -S5\nEND\n");

                Assert.Empty(method.ErrorList);
                // Only the prefix is asserted: the alias's lowercase "-s" is kept, although the
                // MDL writes -S5.
                Assert.StartsWith("Pause -s", method.Main.CommandList.Last().Compile(CreateRunContext(manager, method)));
            }
        }

        [Fact]
        public void IfcConfigWithAnOddSpotCountNamesTheMiddleSpotReference()
        {
            // With five spots, the middle (third) spot is named "1:r" instead of "1:3".
            using (var manager = CreateManager("[Ifc Config]\nType=4000\nName=Series S\nDesc=Five spots\nFlowCells=1\nSpots=5\n"))
            {
                Assert.Equal(new[] { "1:1", "1:2", "1:r", "1:4", "1:5" }, manager.CommandManager.Ifc.Spots.Select(s => s.Name));
            }
        }

        [Fact]
        public void InstrumentDetectorMapLineMayEndWithASemicolon()
        {
            var ifc = new IfcDataReader().ReadInstrumentData(
                "IfcType=S\nIfcManufactureCode=1\nIfcChannelCount=1\n[Detector Map]\nK1;Dr;\n", out var error);

            Assert.Null(error);
            var spot = Assert.Single(ifc.Spots);
            Assert.Equal(1, spot.Channel);
            // In "K1;Dr;", K1 gives channel 1 and Dr gives spot "r".
            Assert.Equal("r", spot.Spot);
        }

        [Fact]
        public void CurveWithAZeroStepStillInterpolates()
        {
            // The curve gets y 0, 10, 0, 10 at x 0 to 3, and DeltaX is then set to zero. At x 2.5,
            // halfway between (2, 0) and (3, 10), y is 5.
            var curve = new Curve(1, 1);
            curve.AddValues(new[] { 0f, 1f, 2f, 3f }, new[] { 0.0, 10.0, 0.0, 10.0 });
            curve.DeltaX = 0f;

            Assert.True(curve.TryInterpolateY(2.5f, out var y));
            Assert.Equal(5.0, y, 6);
        }

        [Fact]
        public void ReferenceSubtractedCurveWaitsForTheSourceAfterAFlowRateChange()
        {
            var source = new Curve(1, 2);
            var subtract = new Curve(1, 1);
            subtract.AddValues(Enumerable.Range(0, 20).Select(i => (float)i).ToList(), Enumerable.Repeat(1.0, 20).ToList());
            source.AddValues(Enumerable.Range(0, 6).Select(i => (float)i).ToList(), Enumerable.Repeat(3.0, 6).ToList());
            var curve = new ReferenceSubtractedCurve(source, subtract) { EnableAutomaticCalculation = true };
            // Points counts the indices 0 to 99 for which TryGetPoint succeeds.
            int Points() => Enumerable.Range(0, 100).Count(i => curve.TryGetPoint(i, out _, out _));

            curve.FreezeUpdatesUntilSourceLastX = 10.2f;
            curve.DelayTime = 0f;
            // The source ends at x 5, and later at x 8, both below 10.2, so no points are given.
            Assert.Equal(0, Points());
            source.AddValues(new[] { 6f, 7f, 8f }, new[] { 3.0, 3.0, 3.0 });
            Assert.Equal(0, Points());
            source.AddValues(new[] { 9f, 10f, 11f }, new[] { 3.0, 3.0, 3.0 });

            // Once the source reaches x 11, past 10.2, the points at x 0 to 11 appear: 12 points,
            // each 3 - 1 = 2.
            Assert.Equal(12, Points());
            Assert.True(curve.TryGetPoint(11, out var x, out var y));
            Assert.Equal(11f, x);
            Assert.Equal(2.0, y);
        }

        [Fact]
        public void SimulatorSolutionKeepsRegenerationSetOnAnEarlierFlowCell()
        {
            var table = new SimulatorSolutionTable();
            // Glycine is marked as regeneration on flow cell 1; the flow cell 2 line leaves that
            // field out, which must not clear the flag.
            table.Load(new StringReader("Solution\tFc\tConc\tka\tkd\tRmax\tRI\tRegeneration\n" +
                                        "Glycine\t1\t\t\t\t\t\tYes\n" +
                                        "Glycine\t2\t\t\t\t\t\n"));

            Assert.True(table.GetKnownSolutionOrDefault("Glycine").IsRegeneration);
        }

        [Theory]
        [InlineData("Yes", 100.0)]
        [InlineData("No", 500.0)]
        public void DespikerConfiguredForTheRunRemovesASpikeAfterAnInjection(string enabled, double valueAtSpike)
        {
            var commands = new CommandManager(new StringReader("[Sensorgram Despiker]\nEnabled=" + enabled + "\n"));
            var curve = commands.SensorgramDespiker.CreateSensorgramDespikerForRun().CreateSensorgramFilterForCurve(true, 1.0, "Fc1");
            // The inject event at 10 comes just before the spike at x 12.
            curve.AddInjectEvent(10f, "Sample", 30, false);
            var times = Enumerable.Range(0, 40).Select(i => (float)i).ToList();

            var filtered = curve.Filter(new CurveUpdate(times, times.Select(t => t == 12f ? 500.0 : 100.0).ToList()));
            // Flush returns the points the filter still holds, so together the two parts must
            // cover all 40 x values in order.
            var rest = curve.Flush();

            Assert.Equal(times, filtered.XValues.Concat(rest.XValues));
            // With the despiker enabled, the 500 at x 12 becomes 100; with it disabled, the 500
            // stays.
            Assert.Equal(valueAtSpike, filtered.YValues[12]);
        }

        [Fact]
        public void CommandsAddedFromACallbackRunNowAndAreRecordedForTheNextRun()
        {
            using (var manager = CreateManager())
            {
                var method = Load(manager, "MAIN\n  MIX 3 12.5\nEND\n");
                var context = CreateRunContext(manager, method);
                var builder = new AddCommandBuilder(1, "Main CALLBACK 1", null);

                var block = builder.AddMdl("MIX 2 5\nMIX 1 7", context);

                Assert.Equal(new[] { "Mix -v5 -n2", "Mix -v7 -n1" }, block.CommandList.Select(c => c.Compile(context)));
                // The recorded block puts the lines under DEFINE CALLBACK-COMMANDS with the
                // builder's name, a comment line and four-space indents, then END. The trailing
                // newline yields an empty last element after the split.
                Assert.Equal(new[] { "DEFINE CALLBACK-COMMANDS Main CALLBACK 1", "    ! Commands added from CALLBACK, will be replayed next run.", "    MIX 2 5", "    MIX 1 7", "END", "" },
                    builder.GetRecordedMdlCommandBlock().Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            }
        }

        [Fact]
        public void ChangeTrayToATrayWithoutHotelPositionMovesTheTrayItNumbers()
        {
            // Configures one tray of two racks that accept only None, plus the Change Tray and
            // Return Tray commands.
            using (var manager = CreateManager(
                "[Rack Trays]\nMaxTrays=1\nRacksPerTray=2\nValidRacks1=None\nValidRacks2=None\n" +
                "[Change Tray]\nPRM1=STR 40\nCmdAlias=MoveTray %PRM1%\nTIME=No\n[Return Tray]\nPRM1=STR 40\nCmdAlias=ReturnTray %PRM1%\nTIME=No\n"))
            {
                var method = Load(manager, "DEFINE TRAYS\n1 None None\nEND\nMAIN\n  ChangeTray 1\nEND\n");
                Assert.Empty(method.ErrorList);
                var context = CreateRunContext(manager, method);
                // The hotel handler is replaced so that the tray has no hotel position.
                context.RackManager.HotelHandler = new DisabledHotelHander();

                Assert.StartsWith("MoveTray 1", method.Main.CommandList.Last().Compile(context));
            }
        }

        [Fact]
        public void KeyValueGetterReadsStatusValuesFromTheInstrument()
        {
            // The getter, link and firmware process are disposed in reverse order when the block
            // ends.
            using (var firmware = new FirmwareProcess())
            using (var link = new InstrumentLink(false))
            using (var getter = new InstrumentKeyValueGetter(firmware.Address))
            {
                link.ConnectAndWaitUntilOnline(firmware.Address, 10000);
                // The first command carries HotelShelfCount=12; after the second asks for
                // HotelShelfCount, the getter must hold 12.
                getter.RunCommand("Status -vi HotelShelfCount=12", 10000);
                getter.RunCommand("Status HotelShelfCount", 10000);

                Assert.True(getter.TryGetValue("HotelShelfCount", out int shelves));
                Assert.Equal(12, shelves);
                // An unknown key makes RunCommand throw InstrumentErrorException.
                Assert.Throws<InstrumentErrorException>(() => getter.RunCommand("Status NotAKey", 10000));
            }
        }
    }
}
