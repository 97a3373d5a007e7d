/*
 * Tests the instrument simulator from several sides. The simulator manager is started in a
 * separate app domain, installs and runs firmware, and reports its status. A key-value monitor
 * runs against a live firmware process. The error simulation's finders pick a process from a fixed
 * process table, command-line parsing sets the start options, and instrument type names and the
 * hotel-size command are mapped. The manager test also kills leftover firmware processes through
 * /proc, so that part depends on a Linux process file system.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using InstrumentSimulator;
using InstrumentSimulator.ErrorSimulation;
using InstrumentSimulator.Model;
using Solrato.InstrumentCommunication;
using Xunit;
using static Solrato.Tests.TestHelpers;
using KeyValueMonitor = InstrumentSimulator.InstrumentKeyValueMonitor;
using SimulatorSettings = InstrumentSimulator.Properties.Settings;

namespace Solrato.Tests.InstrumentSimulator
{
    public class InstrumentSimulatorTests
    {
        /// <summary>
        /// The test assembly's folder serves as the new domain's application base and holds
        /// Instrument.exe.
        /// </summary>
        private static readonly string OutputFolder = Path.GetDirectoryName(typeof(InstrumentSimulatorTests).Assembly.Location);

        [Fact]
        public void ManagerInstallsAndStartsTheFirmwareAndMirrorsItsStatus()
        {
            // Each run gets a fresh temp folder, and cleanup finds the firmware processes by
            // looking for this path in their command lines.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ApplicationBase = OutputFolder;
            // A separate domain lets Instrument.exe become that domain's entry program without
            // changing the test host's.
            var domain = AppDomain.CreateDomain("InstrumentSimulator", null, setup);
            try
            {
                // As in the simulator's own process, the program that started sits beside the
                // firmware packages the manager installs from.
                domain.ExecuteAssembly(Path.Combine(OutputFolder, "Instrument.exe"), new[] { "-?" });
                // ManagerProbe derives from MarshalByRefObject, so calls to it run inside the new
                // domain and only the returned string array comes back.
                var probe = (ManagerProbe)domain.CreateInstanceAndUnwrap(typeof(ManagerProbe).Assembly.FullName, typeof(ManagerProbe).FullName);
                var port = FreePort();

                var result = probe.Run(folder, port);

                // The result holds, in order, the connection state, the OS version and the raw
                // output of the status command. The three keys come back as lines joined by \n.
                Assert.Equal(ConnectionState.Online.ToString(), result[0]);
                Assert.Equal("0.0.13", result[1]);
                Assert.Equal("InstrumentType=Solrato1S+\nHotelShelfCount=2\nBufferSelectorOptions=4", result[2]);
                // The manager installs the firmware into the Bin subfolder of the simulator
                // folder.
                Assert.True(File.Exists(Path.Combine(folder, "Bin", "Instrument.exe")));
            }
            finally
            {
                // The firmware the manager started outlives it here (named events do not cross processes
                // under Mono), and the host cannot end while a thread waits on it: end it by its path.
                // Its monitor may still start it again while the manager's own stop (up to 5 s) runs out.
                // It ends once none has been seen for 10 s after the first 8 s (the bootstrap may start its safe boot after a kill).
                var watch = Stopwatch.StartNew();
                // lastSeen holds the elapsed milliseconds of the most recent kill. The loop always
                // runs for at least 8 s and then stops once 10 s pass without a match. If nothing
                // is ever found, lastSeen stays 0 and the loop ends at 10 s. If the last kill
                // happens at 12 s, the loop ends at 22 s.
                var lastSeen = 0L;
                while (watch.ElapsedMilliseconds < 8000 || watch.ElapsedMilliseconds - lastSeen < 10000)
                {
                    // Entries that are not processes, or whose cmdline cannot be read, throw an
                    // exception, and the catch below skips them.
                    foreach (var process in Directory.GetDirectories("/proc"))
                    {
                        try
                        {
                            if (File.ReadAllText(Path.Combine(process, "cmdline")).Contains(folder))
                            {
                                lastSeen = watch.ElapsedMilliseconds;
                                // A numeric /proc directory name is the process id.
                                Process.GetProcessById(int.Parse(Path.GetFileName(process))).Kill();
                            }
                        }
                        catch (Exception)
                        {
                            // Not a process, or it ended meanwhile.
                        }
                    }
                    // Waits 250 ms between scans of the process list.
                    Thread.Sleep(250);
                }
                // The domain is not unloaded: under Mono, unloading it while the test host ends can crash the host.
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Runs the simulator manager in the domain whose entry program is set, as
        /// Program.Main and the main window do.
        /// </summary>
        public sealed class ManagerProbe : MarshalByRefObject
        {
            /// <summary>
            /// Runs inside the simulator domain, so these settings changes affect only that
            /// domain's Settings.Default instances.
            /// </summary>
            public string[] Run(string simulatorFolder, int port)
            {
                // The simulator folder setting loses leading slashes before it is expanded, so a rooted
                // path is given through a variable.
                Environment.SetEnvironmentVariable("INSTRUMENT_SIMULATOR_TEST_FOLDER", simulatorFolder);
                Solrato.InstrumentCommunication.Settings.Default.Simulator.Folder = "%INSTRUMENT_SIMULATOR_TEST_FOLDER%";
                // The simulator listens on loopback at the free port the test picked.
                SimulatorSettings.Default.SimulatorAddress = "127.0.0.1:" + port;
                SimulatorSettings.Default.InstrumentType = "Solrato1sPlus";
                using (var manager = new SimulatorManager(new SimulatorStartupInfo(SimulatorSettings.Default), false, true, false))
                {
                    // Pumps the dispatcher for up to 60 s. The boolean result is not checked here;
                    // a timeout shows up in the caller's asserts on the returned state and
                    // version.
                    RunDispatcherUntil(() => manager.Model.ConnectionState == ConnectionState.Online && manager.Model.OsVersion == "0.0.13", 60000);
                    // A second, independent connection to the same port queries the firmware
                    // directly.
                    using (var run = new InstrumentRun(InstrumentAddress.SimulatorOnPort(port)))
                    {
                        // Only the command output is used. The success flag is ignored because the
                        // caller compares the output text.
                        run.TryRunCommand("status InstrumentType HotelShelfCount BufferSelectorOptions", 10000, out _, out var output);
                        return new[] { manager.Model.ConnectionState.ToString(), manager.Model.OsVersion, output };
                    }
                }
            }
        }

        [Fact]
        public void KeyValueMonitorHandsEachKeyToItsHandlerAndHoldsTheFirstBatchUntilGo()
        {
            using (var firmware = new FirmwareProcess())
            using (var link = new InstrumentLink(false))
            {
                link.ConnectAndWaitUntilOnline(firmware.Address, 10000);
                // The hotel and compartment values asserted below follow from this command, which
                // is sent before the monitor starts.
                Assert.True(link.TryRunCommand("Hotel HL0 AL1", 10000, out _));
                using (var monitor = new KeyValueMonitor(firmware.Address, false, Dispatcher.CurrentDispatcher))
                {
                    var values = new List<string>();
                    var updates = 0;
                    // Each key has its own handler. NotAKey in the request has none, so it adds
                    // nothing to values.
                    monitor.AddKeyHandler("LightInHotel", value => values.Add("hotel " + value));
                    monitor.AddKeyHandler("LightInSampleCompartment", value => values.Add("compartment " + value));
                    monitor.InstallUpdatedHandler(() => updates++, true);
                    // The values list below shows only the two handled keys, in the order they
                    // appear in the request.
                    monitor.StartWhenOnline("status -d1 -g -i LightInHotel LightInSampleCompartment NotAKey", true);

                    // The first batch must arrive as exactly one update, carrying both values.
                    Assert.True(RunDispatcherUntil(() => updates == 1, 20000));
                    Assert.Equal(new[] { "hotel false", "compartment true" }, values);

                    // Changing the hotel light after the first batch is expected to add two more
                    // updates.
                    Assert.True(link.TryRunCommand("Hotel HL1", 10000, out _));
                    // Once the first batch is in, a changed key is reported at once, and again by its Go.
                    Assert.True(RunDispatcherUntil(() => updates == 3, 20000));
                    Assert.Equal(new[] { "hotel false", "compartment true", "hotel true" }, values);
                }
            }
        }

        /// <summary>
        /// A fixed-width process table with PID, PPID, Name, priority, state and command columns.
        /// The parent-child links through PPID (41 to 42, 50 to 51) decide which row a finder
        /// returns.
        /// </summary>
        private const string Processes =
            "  PID PPID Name        Pri S Command\n" +
            "   10    0 Instrument    8 O\n" +
            "   21   10 DegasServer   8 O\n" +
            "   41   10 Sequence      8 T -r2. -q StbyAuto.seq\n" +
            "   42   41 Pump          8 O\n" +
            "   30   10 Sequence      8 O -r3. -q LoadTray.seq\n" +
            "   50   10 Sequence      8 O -r5. cmd.tmp\n" +
            "   51   50 Dock          8 O\n" +
            "   60   10 Temp          8 O\n";

        /// <summary>
        /// Has no standby sequence and no cmd.tmp sequence, so the activity finder falls back (to
        /// 60) and the standby finder finds nothing.
        /// </summary>
        private const string ProcessesWithoutActivity =
            "  PID PPID Name        Pri S Command\n" +
            "   10    0 Instrument    8 O\n" +
            "   30   10 Sequence      8 O -r3. -q LoadTray.seq\n" +
            "   60   10 Temp          8 O\n";

        /// <summary>
        /// Each row lists a finder, a process table and the expected PID, with -1 meaning no
        /// process is found. For example, the name finder for "ComprServer DegasServer" skips the
        /// absent ComprServer and returns DegasServer's PID 21.
        /// </summary>
        public static IEnumerable<object[]> ProcessToKill => new[]
        {
            new object[] { new ProcessFinder("ComprServer DegasServer"), Processes, 21 },
            new object[] { new ProcessFinder("ComprServer"), Processes, -1 },
            new object[] { new StandbyProcessFinder(), Processes, 42 },
            new object[] { new TrayHandlingProcessFinder(), Processes, 30 },
            new object[] { new ActivityOrCommandProcessFinder(), Processes, 51 },
            new object[] { new ActivityOrCommandProcessFinder(), ProcessesWithoutActivity, 60 },
            new object[] { new StandbyProcessFinder(), ProcessesWithoutActivity, -1 },
            // A non-standby sequence row before the standby one is not taken for it.
            new object[] { new StandbyProcessFinder(), ProcessesWithoutActivity + "   41   10 Sequence      8 T -q StbyAuto.seq\n   42   41 Pump          8 O\n", 42 },
        };

        [Theory]
        [MemberData(nameof(ProcessToKill))]
        public void ErrorSimulationPicksTheProcessToKillFromTheProcessList(IProcessIdFinder finder, string processes, int expectedProcessId)
        {
            // TryFindProcessId must return true exactly when a PID is expected, and -1 is the
            // value expected when it fails.
            Assert.Equal(expectedProcessId != -1, finder.TryFindProcessId(processes, out var processId));
            Assert.Equal(expectedProcessId, processId);
        }

        [Theory]
        [InlineData(new[] { "sim", "/HotelSize=6", "-BufferSelectorOption=3", "/Speed=40" }, true, 3, 40, true, SpecialStartMode.None)]
        [InlineData(new[] { "sim", "/HotelSize=2", "/Restart" }, false, null, 90, true, SpecialStartMode.Restart)]
        [InlineData(new[] { "sim", "127.0.0.1:5000", "/Exit" }, null, null, 90, true, SpecialStartMode.Exit)]
        [InlineData(new[] { "sim", "127.0.0.2:5000" }, null, null, 90, false, SpecialStartMode.None)]
        public void CommandLineSetsTheStartOptions(string[] args, bool? largeHotel, int? bufferSelectorOptions, int acceleration, bool startSimulator, SpecialStartMode mode)
        {
            var startup = new SimulatorStartupInfo(new SimulatorSettings());
            startup.InitializeFromCommandLine(args);

            Assert.Equal(largeHotel, startup.UseLargeHotel);
            Assert.Equal(bufferSelectorOptions, startup.BufferSelectorOptions);
            Assert.Equal(acceleration, startup.Acceleration);
            Assert.Equal(startSimulator, startup.StartSimulator);
            Assert.Equal(mode, startup.SpecialStartMode);
            // Any arguments after the program name mark the startup as started from the command
            // line.
            Assert.True(startup.IsStartedWithCommandLineArguments);
        }

        /// <summary>
        /// The rejected inputs are: a hotel size other than those accepted above, a buffer selector
        /// value of 5, a non-numeric speed, an unknown token, and a speed of 5 given together with
        /// an address.
        /// </summary>
        [Theory]
        [InlineData("/HotelSize=4")]
        [InlineData("/BufferSelectorOptions=5")]
        [InlineData("/Speed=fast")]
        [InlineData("not-an-option")]
        [InlineData("127.0.0.2:5000", "/Speed=5")]
        public void CommandLineRejectsInvalidOptions(params string[] args)
        {
            var startup = new SimulatorStartupInfo(new SimulatorSettings());
            var commandLine = new List<string> { "sim" };
            commandLine.AddRange(args);

            Assert.Throws<InvalidCommandLineArgumentException>(() => startup.InitializeFromCommandLine(commandLine.ToArray()));
        }

        /// <summary>
        /// Short names ("8K+") and display names ("Solrato1S+") both map to a type, and matching
        /// ignores case. An unknown name falls back to Solrato8KModel2018.
        /// </summary>
        [Theory]
        [InlineData("8K+", InstrumentTypeId.Solrato8kPlus)]
        [InlineData("Solrato1S+", InstrumentTypeId.Solrato1sPlus)]
        [InlineData("solrato8kmodel2018", InstrumentTypeId.Solrato8KModel2018)]
        [InlineData("Unheard-of", InstrumentTypeId.Solrato8KModel2018)]
        public void InstrumentTypeNamesMapToTheirType(string name, InstrumentTypeId expected)
        {
            Assert.Equal(expected, Instrument.StringToInstrumentTypeId(name));
        }

        [Fact]
        public void HotelSizeCommandSetsTheShelfCountOfTheType()
        {
            // The trailing space makes sure the value is exactly 6 and not just a prefix of a
            // longer number.
            Assert.Contains("[Config]HotelShelfCount=6 ", global::InstrumentSimulator.Business.HotelHandler.SetupHotelSizePreparationsCommand(InstrumentTypeId.Solrato8kPlus));
        }
    }
}
