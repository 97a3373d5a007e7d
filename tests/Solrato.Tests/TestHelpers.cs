// Test helpers shared by several test files: fakes and set-ups more than one part's tests use.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration;
using Solrato.Platform20.Control.InstrumentManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Tests
{
    internal static class TestHelpers
    {
        /// <summary>
        /// cmd.ini text with bracketed sections of key=value lines, some values given as INT or
        /// REAL with two limits. CommandConfiguration below reads it, so editing a value changes
        /// what every test using that configuration sees.
        /// </summary>
        private const string CmdIni = @"[SampleHighPerformance]
OVERHEADPREDIP=5
OVERHEADINJECTION=10
PRM3=INT 10 500
PRM4=INT 1 100
PRM5=INT 0 3600
10HZDISSTIME=INT 0 1800
[SampleLowConsumption]
OVERHEADINJECTION=2
PRM3=INT 2 350
PRM4=INT 1 30
PRM5=INT 0 3600
10HZDISSTIME=INT 0 1800
[CleanScreenInjection]
PRM2=INT 10 500
PRM3=INT 1 100
PRM4=INT 0 3600
10HZDISSTIME=INT 0 1800
[Ligand]
PRM2=INT 1 10000
PRM3=INT 1 100
[TTMix]
OVERHEADMIXSAMPLE=4
OVERHEADMIXWITH=3
OVERHEADMIXPOS=6
PRM6=INT 20 200
PRM7=REAL 0.1 10
[TTMixWait]
PRM1=INT 0 600
[Capture]
PRM3=INT 1 1000
PRM4=INT 1 100
[Enhancement]
PRM3=INT 1 1000
PRM4=INT 1 100
[Regeneration]
PRM3=INT 1 1000
PRM4=INT 1 100
[RegenerationHighViscosity]
PRM3=INT 1 500
PRM4=INT 1 30
[FirstSeqKInject]
PRM3=INT 1 1000
PRM4=INT 1 100
PRM5=INT 0 3600
10HZDISSTIME=INT 0 1800
[WashPos]
OVERHEADINJECTION=8
[WAIT]
PRM1=INT 1 86400
[Temp]
PRM1=REAL 4 45
[TempTray]
PRM1=REAL 4 40
[FLOW]
METHODBUILDERLIMIT1=INT 1 100
[InjPulsePrep]
AIMFORVOLUME=50
[InjPulse]
AIMFORTARGETRANGE=REAL 1 50000
[ChangeAll Formulas]
Time=300
[SPosition]
VOLUME=InjectionVolume+5
DEADVOLUME=20
ROUNDINGFACTOR=10
";

        /// <summary>The command configuration read from a cmd.ini text as the program reads it.</summary>
        public static IInstrumentCommandConfiguration CommandConfiguration() =>
            InstrumentCommandConfigurationReader.FromText(new[] { CmdIni }).Read();

        /// <summary>
        /// Binding to port 0 lets the system choose a free loopback port. The listener is stopped
        /// before the port is returned, so another process could still take it before the caller
        /// binds it.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Links and monitors answer through this thread's dispatcher, which a test thread has to run itself.
        /// </summary>
        public static bool RunDispatcherUntil(Func<bool> condition, int timeoutMilliseconds)
        {
            // Checks the condition first and only then the clock, so a condition already true
            // returns true even with a zero timeout. Between checks it pumps the dispatcher and
            // sleeps 20 ms; a 100 ms timeout gives about five or six rounds before returning
            // false.
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMilliseconds)
                    return false;
                InstrumentHelper.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// Run data provider for a single run: every run index starts at cycle 1, and the concentration
    /// unit is passed back unchanged.
    /// </summary>
    internal sealed class SingleRun : IRunDataModelDataProvider
    {
        public bool IsSingleRun() => true;

        public int CumulativeStartCycleNumber(int runIndex) => 1;

        public ConcentrationUnitDataModelType ConcentrationUnit(Guid runId, ConcentrationUnitDataModelType orginalValue) => orginalValue;
    }

    /// <summary>
    /// Markers built with null arguments that always report themselves not excluded.
    /// </summary>
    internal sealed class IncludedMarkers : Markers
    {
        public IncludedMarkers() : base(null, null)
        {
        }

        public override bool Excluded => false;
    }

    /// <summary>The firmware stand-in (Instrument.exe) as the instrument, in a folder of its own.</summary>
    internal sealed class FirmwareProcess : IDisposable
    {
        /// <summary>
        /// A fresh folder under the temp path for each instance, named by a Guid in "N" format (32
        /// hex digits, no hyphens).
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Process _process;

        /// <param name="initSequence">The firmware folder's init.seq, when a test gives one.</param>
        public FirmwareProcess(string initSequence = null)
        {
            Directory.CreateDirectory(_folder);
            if (initSequence != null)
            {
                File.WriteAllText(Path.Combine(_folder, "init.seq"), initSequence);
            }
            var port = TestHelpers.FreePort();
            // Instrument.exe is taken from the test assembly's folder and given the chosen port in
            // its -a argument. It runs in the new folder, which is where any init.seq was written.
            _process = Process.Start(new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(typeof(FirmwareProcess).Assembly.Location), "Instrument.exe"), "-a127.0.0.1:" + port)
            {
                WorkingDirectory = _folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Blocks until the process writes its first output line, so the constructor returns
            // only after that line; its text is not checked.
            _process.StandardOutput.ReadLine(); // listening
            Address = InstrumentAddress.SimulatorOnPort(port);
        }

        public InstrumentAddress Address { get; }

        public void Dispose()
        {
            // Waiting for exit after Kill makes the folder delete run only once the process using
            // it as working directory is gone.
            _process.Kill();
            _process.WaitForExit();
            Directory.Delete(_folder, true);
        }
    }
}
