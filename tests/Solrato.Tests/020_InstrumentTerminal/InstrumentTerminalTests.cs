/*
 * Tests terminal features against instruments that answer from a fixed table or, in the last test,
 * against a firmware process over a real link. ScriptedInstrument records each command it
 * receives, so tests can count how often the instrument was queried. The other tests feed parsers
 * and lists with literal text and check the exact fields, rows and strings they produce.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentTerminal;
using Solrato.InstrumentTerminal.AutoComplete;
using Solrato.InstrumentTerminal.BelvitraCom;
using Solrato.InstrumentTerminal.ConfigCompare;
using Solrato.InstrumentTerminal.Plot;
using Xunit;

namespace Solrato.Tests.InstrumentTerminal
{
    public class InstrumentTerminalTests
    {
        /// <summary>
        /// Answers commands from a table, as the instrument shell would; other commands fail.
        /// </summary>
        private sealed class ScriptedInstrument : IInstrumentRun
        {
            /// <summary>
            /// Maps exact command text to its reply. Lookups use the dictionary's default
            /// case-sensitive comparer, so the whole sent line must match.
            /// </summary>
            private readonly Dictionary<string, string> _answers;
            public readonly List<string> Commands = new List<string>();

            public ScriptedInstrument(Dictionary<string, string> answers)
            {
                _answers = answers;
            }

            /// <summary>
            /// Unknown commands return false with CommandNotFoundError and an empty reply instead
            /// of null.
            /// </summary>
            public bool TryRunCommand(string command, int timeoutMilliseconds, out ExitCode exitCode, out string returnedData)
            {
                Commands.Add(command);
                bool known = _answers.TryGetValue(command, out returnedData);
                exitCode = known ? ExitCode.NoError : ExitCode.CommandNotFoundError;
                returnedData = returnedData ?? "";
                return known;
            }

            /// <summary>
            /// Members the tests don't need throw NotSupportedException, so a test fails at once if
            /// the code under test calls one.
            /// </summary>
            public IConnectionData ConnectionData => throw new NotSupportedException();
            public bool TryRunCommand(string command, int timeoutMilliseconds, out ExitCode exitCode) => TryRunCommand(command, timeoutMilliseconds, out exitCode, out _);
            public string RunCommand(string command, int timeoutMilliseconds) => throw new NotSupportedException();
            public void KillCommmand() => throw new NotSupportedException();
            public bool TryDownloadTextFileToInstrument(string text, string saveAsInstrumentFileName, int timeoutMilliseconds, out ExitCode exitCode) => throw new NotSupportedException();
            public void DownloadTextFileToInstrument(string text, string saveAsInstrumentFileName, int timeoutMilliseconds) => throw new NotSupportedException();
            public bool TryDownloadBinaryFileToInstrument(byte[] bytes, string saveAsInstrumentFileName, int timeoutMilliseconds, out ExitCode exitCode) => throw new NotSupportedException();
            public void DownloadBinaryFileToInstrument(byte[] bytes, string saveAsInstrumentFileName, int timeoutMilliseconds) => throw new NotSupportedException();
            public bool TryUploadTextFileFromInstrument(string fileName, int timeoutMilliseconds, out ExitCode exitCode, out string fileContent) => throw new NotSupportedException();
            public string UploadTextFileFromInstrument(string fileName, int timeoutMilliseconds) => throw new NotSupportedException();
            public bool TryUploadBinaryFileFromInstrument(string fileName, int timeoutMilliseconds, out ExitCode exitCode, out byte[] fileContent) => throw new NotSupportedException();
            public byte[] UploadBinaryFileFromInstrument(string fileName, int timeoutMilliseconds) => throw new NotSupportedException();
            public void Dispose() { }
        }

        [Fact]
        public void TabCompletesCommandNamesAndCyclesThroughThemWithOneInstrumentQuery()
        {
            // For the typed prefix st, the completer is expected to send CMDS -d0 st* and read the
            // names listed after the Commands: line.
            var instrument = new ScriptedInstrument(new Dictionary<string, string> { { "CMDS -d0 st*", "Commands:\nStatus\nStop\n" } });
            var autoComplete = new AutoComplete(instrument);

            // Status is offered with its last 4 characters (atus) selected, so the typed st stays
            // and typing over the selection replaces only the suggestion.
            AssistText first = autoComplete.FindTypeAheadAssistance("st", 0, AutoCompleteDirection.Forward);
            Assert.Equal("Status", first.Text);
            Assert.Equal(4, first.SelectionLength);

            // Passing back the shown text and selection length cycles to the next match. Stop is
            // shown with 2 characters (op) selected.
            AssistText second = autoComplete.FindTypeAheadAssistance(first.Text, first.SelectionLength, AutoCompleteDirection.Forward);
            Assert.Equal("Stop", second.Text);
            Assert.Equal(2, second.SelectionLength);

            // The second completion reuses the first list, so only one CMDS query reaches the
            // instrument.
            Assert.Equal(1, instrument.Commands.Count(c => c.StartsWith("CMDS", StringComparison.Ordinal)));
        }

        [Fact]
        public void TabCompletesStatusKeysAfterAKnownCommand()
        {
            // The command word is first confirmed with CMDS using the lowercase text as typed.
            // Keys are then requested with Status -i plus the partial key and *, with the command
            // written in the instrument's own casing.
            var instrument = new ScriptedInstrument(new Dictionary<string, string>
            {
                { "CMDS -d0 status", "Commands:\nStatus\n" },
                { "Status -i Temp*", "TempBlock=25.0\nTempCell=24.9\n" },
            });

            AssistText assist = new AutoComplete(instrument).FindTypeAheadAssistance("status Temp", 0, AutoCompleteDirection.Forward);

            // The first key, TempBlock, completes the line, and its 5 added characters (Block) are
            // left selected.
            Assert.Equal("status TempBlock", assist.Text);
            Assert.Equal(5, assist.SelectionLength);
        }

        [Fact]
        public void RecentCommandsKeepNewestFirstWithoutRepeatsAndBrowseBothWays()
        {
            // With capacity 2, only the two newest distinct commands remain out of dir, ver,
            // status and ver again.
            var recent = new RecentCommandList(2);
            recent.InitializeRecentCommandList("dir\r\nver\r\n");
            recent.AddCommand("status");
            // Surrounding spaces are trimmed, so ver moves to the front instead of being stored
            // twice.
            recent.AddCommand(" ver ");

            Assert.Equal("ver" + Environment.NewLine + "status" + Environment.NewLine, recent.AllRecentCommands());
            // Browsing back walks from newest to oldest and then stays on the oldest. Browsing
            // forward returns false past the newest.
            Assert.True(recent.TryGetPreviousCommand(out var command) && command == "ver");
            Assert.True(recent.TryGetPreviousCommand(out command) && command == "status");
            Assert.True(recent.TryGetPreviousCommand(out command) && command == "status");
            Assert.True(recent.TryGetNextCommand(out command) && command == "ver");
            Assert.False(recent.TryGetNextCommand(out command));
        }

        [Fact]
        public void ConfigComparisonAlignsSectionsAndMarksChangedAndMissingKeys()
        {
            // The right file has no Valve section, so the right side gets empty rows for it to
            // keep both sides the same length.
            var left = new ConfigFile();
            left.Load(new StringReader("[Pump]\nSpeed=10\nVolume=5\n[Valve]\nOpen=1\n"));
            var right = new ConfigFile();
            right.Load(new StringReader("[Pump]\nSpeed=10\nVolume=7\n"));

            new ConfigComparison(left, right).Compare(out var leftLines, out var rightLines);

            Assert.Equal(leftLines.Count, rightLines.Count);
            // Finds a left-side row by its text. Keys appear indented by two spaces under their
            // section line.
            Func<string, int> row = text => leftLines.FindIndex(l => l.Text == text);
            Assert.Equal("  Speed=10", rightLines[row("  Speed=10")].Text);
            Assert.Equal(IsDifferent.AreEqual, rightLines[row("  Speed=10")].IsDifferent);
            // Volume exists on both sides with different values and lines up on the same row.
            Assert.Equal("  Volume=7", rightLines[row("  Volume=5")].Text);
            Assert.Equal(IsDifferent.AreDifferentBothExist, leftLines[row("  Volume=5")].IsDifferent);
            Assert.True(row("[Pump]") < row("  Volume=5") && row("  Volume=5") < row("[Valve]") && row("[Valve]") < row("  Open=1"));
            Assert.Equal("", rightLines[row("  Open=1")].Text);
            Assert.Equal(IsDifferent.AreDifferentOneIsMissing, leftLines[row("  Open=1")].IsDifferent);
        }

        [Fact]
        public void BelvitraComListOutputIsMappedByItsHeaderColumns()
        {
            // Columns are located by their header names. A - cell is the empty marker and maps to
            // an empty string, C12 is read as card 12 and 0x1A as 26. The trailing blank line must
            // not produce a second item.
            string output = "Name  Log Card Address Register LastWrite LastRead Packets Write Read Sequence\n" +
                            "Motor 1   C12  0x1A    4        -         0x05     10      -     20   3\n\n";

            BelvitraComLogItem item = BelvitraComListParser.ParseBelvitraComListOutput(output, "-").Single();

            Assert.Equal("Motor", item.Name);
            Assert.Equal(12, item.CardAsNumber);
            Assert.Equal(26, item.AddressAsNumber);
            Assert.Equal(4, item.RegisterAddress);
            Assert.Equal("", item.LastWrite);
            Assert.Equal("0x05", item.LastRead);
            Assert.Equal(10, item.Packets);
            Assert.Equal("", item.SentBytes);
            Assert.Equal(20, item.ReceivedBytes);
            Assert.Equal(3, item.Sequence);
            Assert.Equal(1, item.Log);
        }

        [Fact]
        public void BelvitraComListOutputWithCrLfLineEndsMapsTheLastColumn()
        {
            // With CRLF line ends the last cell is followed by a carriage return, which must not
            // stop Sequence from reading as 3.
            string output = "Name Log Card Address Register LastWrite LastRead Packets Write Read Sequence\r\n" +
                            "Motor 1 C12 0x1A 4 - 0x05 10 - 20 3\r\n";

            BelvitraComLogItem item = BelvitraComListParser.ParseBelvitraComListOutput(output, "-").Single();

            Assert.Equal("Motor", item.Name);
            Assert.Equal(3, item.Sequence);
        }

        [Fact]
        public void ConfigKeyValueMayContainAnEqualsSignAndCommentsStayWithTheirKey()
        {
            var file = new ConfigFile();
            // The value is split at the first equals sign only. The comment line above a key is
            // stored with that key, and a key with no comment above it gets an empty
            // CommentBefore.
            file.Load(new StringReader("[Boot]\n; start-up command\nCommand=run -a=1\nDelay=5\n"));

            var keys = file.Sections.Single().Keys;
            Assert.Equal("Command", keys[0].Key);
            Assert.Equal("run -a=1", keys[0].Value);
            Assert.Equal("; start-up command", keys[0].CommentBefore);
            Assert.Equal("Delay", keys[1].Key);
            Assert.Equal("", keys[1].CommentBefore);
        }

        /// <summary>
        /// Numbers are tried as decimal, exponent forms included, and then as hex, so 1F gives 31.
        /// Text that is neither, such as n/a, gives -1. Booleans accept FALSE, 0 and on.
        /// </summary>
        [Theory]
        [InlineData(StatusType.Double, "10", 10)]
        [InlineData(StatusType.Double, "2.5e1", 25)]
        [InlineData(StatusType.UInt, "1F", 31)]
        [InlineData(StatusType.Double, "n/a", -1)]
        [InlineData(StatusType.Boolean, "FALSE", 0)]
        [InlineData(StatusType.Boolean, "0", 0)]
        [InlineData(StatusType.Boolean, "on", 1)]
        public void StatusPlotValuesAreReadAsDecimalThenHex(StatusType type, string text, double expected)
        {
            Assert.Equal(expected, new StatusItem("Key", text, type).Value);
        }

        [Fact]
        public void ExitCodeListHeaderGivesVersionAndInstrumentTypes()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The Built for value is expected after the types listed under Instrument Types,
                // and the Version line feeds both Version and the match checks.
                File.WriteAllText(file, "Exit codes\r\nBuilt for: Charlie\r\nVersion: 1.2.3.4\r\nDate: 2020-01-31\r\nInstrument Types:\r\nDiana; Movie\r\n602:13 Unknown command\r\n");

                var info = new ExitCodeListInfo(file);

                Assert.True(info.IsValid);
                Assert.Equal(new Version(1, 2, 3, 4), info.Version);
                Assert.Equal(new[] { "Diana", "Movie", "Charlie" }, info.InstrumentTypes);
                // Instrument type matching ignores case, but the version must match exactly.
                Assert.True(info.IsPerfectMatch("diana", "1.2.3.4"));
                Assert.False(info.IsPerfectMatch("Diana", "1.2.3.5"));
                Assert.False(info.IsMatch("Elenium"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TypedLineAsTheTerminalWrapsItAnswersThroughTheFirmwareShell()
        {
            using (var firmware = new FirmwareProcess())
            using (var link = new InstrumentLink(false))
            {
                link.ConnectAndWaitUntilOnline(firmware.Address, 10000);
                // GetUninitializedObject creates the form without running its constructor.
                // SuppressFinalize stops the finalizer from running on that half-built object.
                var terminal = FormatterServices.GetUninitializedObject(typeof(TerminalForm));
                GC.SuppressFinalize(terminal);
                // The private method turns a typed line into the command line the terminal would
                // send, and the firmware must answer it with the status line alone.
                var line = (string)typeof(TerminalForm).GetMethod("BuildTerminalShellCommandLine", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(terminal, new object[] { link, "Status VersionProduct" });

                Assert.True(link.TryRunCommand(line, 10000, out _, out var output));
                Assert.Equal("VersionProduct=1.0.0.1", output);
            }
        }
    }
}
