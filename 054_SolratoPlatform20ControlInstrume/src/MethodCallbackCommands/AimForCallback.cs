/*
 * Handles the "AimFor" method callback. It parses nine arguments, one position string and eight
 * integers, and then runs a pulse loop against the instrument. Each pulse asks AimForTargetLevel
 * for MDL commands and sends them, then stops early once the returned reason is anything other
 * than None. Later pulses read the current sensorgram report points for the given cycle, channel
 * and flow cell from the run data. The result is reported to the instrument only through
 * callback.ExitCommand: the plain call ends the command, parse failures use 65100/42, and
 * exceptions use 65100/43.
 */
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Immobilization.Models.AimFor;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Immobilization;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    /// <summary>
    /// CallbackManager keeps one registered instance and starts copies made by CreateInstance.
    /// </summary>
    internal class AimForCallback : MethodCallbackBase
    {
        private readonly IAimForTargetLevel _aimForTargetLevel;
        private readonly ICurrentState _currentState;
        private readonly IInstrument _instrument;

        internal AimForCallback(IInstrument instrument, ICurrentState currentState)
        {
            _instrument = instrument;
            _currentState = currentState;
            // CreateInstance builds a new callback and so a new AimForTargetLevel, so nothing held
            // by it is shared between runs.
            _aimForTargetLevel = new AimForTargetLevel();
        }

        public override MethodCallbackBase CreateInstance()
        {
            return new AimForCallback(_instrument, _currentState);
        }

        /// <summary>
        /// Start is async void, so its caller regains control at the first await that does not
        /// complete at once. Completion is signalled only through callback.ExitCommand.
        /// </summary>
        public override async void Start(IInstrumentCallback callback, IRunService runService, Run runData, IMethodCallbackEventRaiser eventRaiser)
        {
            // CALLBACK "AimFor" $SamplePosition $TargetLevel $Cycle $Channel $FlowCell $FlowRate $InitialVolume $FirstPulseOverfillVolume $PulseOverfillVolume
            if (callback.Arguments.Count != 9)
            {
                // A wrong argument count and an unparseable number both end with the same pair,
                // 65100/42.
                callback.ExitCommand(65100, 42);
                return;
            }

            var samplePosition = callback.Arguments[0];
            // The baseline report point name comes from a static constant on AimForTargetLevel,
            // not from the callback arguments.
            var baselineReportPointName = AimForTargetLevel.ReferenceReportPointName;
            // Argument order is position, target level, cycle, channel, flow cell, flow rate,
            // initial volume, first-pulse overfill, pulse overfill. int.TryParse rejects values
            // such as "12.5" or an empty string.
            if (!int.TryParse(callback.Arguments[1], out var targetLevel) ||
                !int.TryParse(callback.Arguments[2], out var cycle) || !int.TryParse(callback.Arguments[3], out var channel) ||
                !int.TryParse(callback.Arguments[4], out var flowCell) || !int.TryParse(callback.Arguments[5], out var flowRate) ||
                !int.TryParse(callback.Arguments[6], out var initialVolume) || !int.TryParse(callback.Arguments[7], out var firstPulseOverfillVolume) ||
                !int.TryParse(callback.Arguments[8], out var pulseOverfillVolume))
            {
                callback.ExitCommand(65100, 42);
                return;
            }

            await AimForTarget(callback, samplePosition, cycle, channel, flowCell, flowRate, initialVolume, targetLevel, runData, baselineReportPointName, firstPulseOverfillVolume, pulseOverfillVolume);
        }

        private async Task AimForTarget(IInstrumentCallback callback, string samplePosition, int cycle, int channel, int flowCell,
            int flowRate, int initialVolume, int targetLevel, Run runData, string baselineReportPointName, int firstPulseOverfillVolume, int pulseOverfillVolume)
        {
            try
            {
                var configuration = new AimForConfiguration();

                (string mdlCommands, AimForReadyReasons result) = _aimForTargetLevel.FirstPulseAimForTargetLevel(samplePosition, targetLevel, flowRate, initialVolume, firstPulseOverfillVolume, pulseOverfillVolume);
                // The first pulse's commands are sent before its result is checked. They therefore
                // run even when that result ends the command.
                await callback.StartMdlCommandsAsync(mdlCommands);

                if (result != AimForReadyReasons.None)
                {
                    callback.ExitCommand();
                    return;
                }

                var iteration = 0;
                // The first pulse counts toward MaxPulseCount, so this loop adds at most
                // MaxPulseCount - 1 pulses. For example, 5 gives iterations 0 to 3, which is four
                // more pulses and five in total.
                while (iteration < (configuration.MaxPulseCount - 1))
                {
                    // Report points are fetched again on every pass, so each pulse evaluates what
                    // the run holds at that moment. The result is null if the cycle or matching
                    // curve is absent.
                    var reportPoints = GetReportPoints(runData, cycle, channel, flowCell);

                    (mdlCommands, result) = _aimForTargetLevel.PulseAimForTargetLevel(samplePosition, flowRate, reportPoints, baselineReportPointName);

                    await callback.StartMdlCommandsAsync(mdlCommands);

                    if (result != AimForReadyReasons.None)
                    {
                        callback.ExitCommand();
                        return;
                    }

                    iteration++;
                }

                // Running out of pulses ends the command the same way as an early stop, with no
                // error code.
                callback.ExitCommand();
            }
            catch (System.Exception e)
            {
                LogManager.GetLogger(this).Error(e);
                // Any exception from pulse calculation or sending commands is logged and ends the
                // command with 65100/43.
                callback.ExitCommand(65100, 43);
            }
        }

        /// <summary>
        /// Takes the first cycle with the matching number, then its first sensorgram curve on the
        /// given channel and flow cell. It returns null when either lookup finds nothing.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<ReportPoint> GetReportPoints(Run runData, int cycle, int channel, int flowCell)
        {
            var cycleRunData = runData.Cycles.FirstOrDefault(c => c.CycleNumber == cycle);
            return cycleRunData?.Curves.FirstOrDefault(c=> c.Spot.FlowChannel == channel && c.Spot.FlowCell == flowCell && c.CurveType == CurveType.Sensorgram)?.ReportPoints;
        }
    }
}
