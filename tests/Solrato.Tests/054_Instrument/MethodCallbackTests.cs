using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Control.Immobilization.Models.AimFor;
using Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.InstrumentManagement
{
    /// <summary>
    /// The method callbacks of an immobilization (054) end their command exactly once, so the
    /// running method goes on.
    /// </summary>
    public class MethodCallbackTests
    {
        private sealed class RecordingCallback : IInstrumentCallback
        {
            public RecordingCallback(params string[] arguments) { Arguments = arguments; }

            public List<string> Calls { get; } = new List<string>();

            public event EventHandler<CallbackUnexpectedExitEventArgs> UnexpectedExit { add { } remove { } }
            public event EventHandler<ReadyEventArgs> MdlCommandsReady { add { } remove { } }
            public bool AllowCrossThreadEvents { get; set; }
            public string Name => "";
            public IReadOnlyList<string> Arguments { get; }
            public string CommandLine => "";
            public bool IsExitCycleAllowed => true;
            public bool IsCycleDataValid => true;
            public bool IsAlive => true;
            public bool IsTerminating => false;
            public void ExitCommand(HowToExit how) => Calls.Add("Exit " + how);
            public void ExitCommand() => Calls.Add("Exit");
            public void ExitCommand(int errorCodePrefix, uint errorCode) => Calls.Add($"Exit {errorCodePrefix}:{errorCode}");
            public void StartMdlCommands(string mdlCommands) => Calls.Add("Start");
            public Task StartMdlCommandsAsync(string mdlCommands)
            {
                Calls.Add("Start");
                return Task.CompletedTask;
            }
            public Estimates EstimateRuntimeAndBufferConsumption(string mdlCommands) => null;
            public void ExitAndAppendMainMdlCommands(string mdlCommands) => Calls.Add("Append");
        }

        [Fact]
        public void AimForEndsTheCommandWhenThePulseLimitIsUsedUp()
        {
            // The ligand binds slowly: after the reference point and the first pulse the response
            // has risen 10 of the 1000 aimed for, so every pulse up to the limit is a small one.
            var run = new Run();
            var cycle = new Cycle { CycleNumber = 1 };
            var curve = new Curve { CurveType = CurveType.Sensorgram, Spot = new Spot { FlowChannel = 1, FlowCell = 1 } };
            curve.ReportPoints.Add(new ReportPoint { Name = AimForTargetLevel.ReferenceReportPointName, AbsoluteResponse = 100 });
            curve.ReportPoints.Add(new ReportPoint { Name = "Pulse1", AbsoluteResponse = 110 });
            cycle.Curves.Add(curve);
            run.Cycles.Add(cycle);
            // CALLBACK "AimFor" $SamplePosition $TargetLevel $Cycle $Channel $FlowCell $FlowRate $InitialVolume $FirstPulseOverfillVolume $PulseOverfillVolume
            var callback = new RecordingCallback("R1A1", "1000", "1", "1", "1", "10", "100", "1", "1");

            new AimForCallback(null, null).Start(callback, null, run, null);

            Assert.Equal("Exit", callback.Calls.Last());
            Assert.Single(callback.Calls, call => call.StartsWith("Exit"));
        }

        [Fact]
        public void FlowCellFinderStopsAtATooSmallWaterResponseAndKeepsTheRow()
        {
            // Detector row 10 of flow cell 1: water 1 answers only 50 RU of the 100 needed.
            var curve = new Curve { DiodeRow = 10 };
            var finder = new FlowCellFinder(new[] { ("Water1", 50.0), ("Water2", 1000.0), ("FlowCell1", 600.0) }
                .Select(p => new ReportPoint { Name = p.Item1, RelativeResponse = p.Item2, Curve = curve }));
            var callback = new RecordingCallback();

            Assert.Equal(new short[] { 10 }, finder.CalculateNewRows(callback));
            Assert.Equal(new[] { "Exit 65100:63" }, callback.Calls);
        }

        [Fact]
        public void PreConcentrationWithTooFewReportPointsEndsTheCommandWithOneErrorExit()
        {
            // Cycle 1's sensorgram on channel 1, flow cell 1 has no report points yet; the
            // evaluation needs at least five.
            var run = new Run();
            var cycle = new Cycle { CycleNumber = 1 };
            cycle.Curves.Add(new Curve { CurveType = CurveType.Sensorgram, Spot = new Spot { FlowChannel = 1, FlowCell = 1 } });
            run.Cycles.Add(cycle);
            // CALLBACK "PreConcentration" $TargetLevel $Cycle $Channel $FlowCell $Steps
            var callback = new RecordingCallback("1000", "1", "1", "1", "3");

            new PreConcentrationCallback(null).Start(callback, null, run, null);

            Assert.Equal(new[] { "Exit 65100:40" }, callback.Calls);
        }
    }
}
