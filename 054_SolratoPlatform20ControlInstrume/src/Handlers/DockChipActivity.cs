/*
 * Docks a chip as an instrument activity. Once the pump clamps are verified, it runs the dock
 * sequence and retries it when the instrument returns one of a set of error codes and the user
 * picks Retry. It then saves the chip data to the instrument, waits for the chip handler to report
 * Docked, updates the database and optionally starts standby. Through _isAbortable, the activity
 * can be aborted only from the post-dock step on. The states of these steps are merged into one
 * result, and a fully successful run is reported as Running.
 */
namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Solrato.InstrumentCommunication;
    using Solrato.Platform20.Common.ExceptionManagement;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Control.Configuration;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
    using Solrato.Platform20.Control.InstrumentManagement.Activity;
    using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
    using Solrato.Platform20.DAL.Entity.Models;

    internal class DockChipActivity : InstrumentCommandActivity
    {
        private readonly bool _startStandby;
        private readonly InstrumentPostActivity _updateDatabasePostActivity;
        /// <summary>
        /// Timeout for both the dock sequence and the standby command.
        /// </summary>
        private const int CommandTimeout = 900000;

        /// <summary>
        /// Kept so that retries can reset the estimate that progress events changed during the
        /// first attempt.
        /// </summary>
        private TimeSpan initialEstimatedRuntime;

        /// <summary>
        /// Read by CanAbortWhenNotAborting; stays false until the dock sequence and the chip save
        /// are done.
        /// </summary>
        private bool _isAbortable;

        public Chip Chip { get; private set; }

        private ChipHandler Handler { get; set; }

        internal DockChipActivity(
            InstrumentAddress address,
            ChipHandler handler,
            Chip chip,
            IInstrumentRun runner,
            bool startStandby,
            InstrumentPostActivity updateDatabasePostActivity,
            UsageHandler usageHandler,
            IExceptionHandler exceptionHandler, ILogHandler logHandler)
            : base(InstrumentActivityType.DockChip,
                   ActivityRequirements.Undocked,
                   address,
                   "Dock chip",
                   runner, exceptionHandler)

        {
            _startStandby = startStandby;
            _updateDatabasePostActivity = updateDatabasePostActivity;
            Name = Definitions.ActivityNameDock();
            DisplayName = Definitions.ActivityDisplayNameDock();

            Logger = logHandler.GetLogger(GetType());
            Logger.Debug("Creating DockActivity: " + Name);

            this.Handler = handler;
            this.Chip = chip;

            Information = TagName;
            var defaultTimes = usageHandler.DefaultTimes;
            // The usage handler supplies the estimate, falling back to the default dock time in
            // seconds; the usage counter is kept per chip type, as "Control.Chip." followed by the
            // type.
            this.initialEstimatedRuntime = usageHandler.GetUsageTime(this.Name, new TimeSpan(0, 0, defaultTimes.DockTime));
            usageHandler.UsageIncreaseCounter("Control.Chip." + Chip.ChipType);

            this.SetInitialRuntimeEstimate(this.initialEstimatedRuntime);
        }

        protected override bool CanAbortWhenNotAborting()
        {
            return _isAbortable;
        }

        /// <summary>
        /// Replaces every double quote with a single quote, so a"b becomes a'b.
        /// </summary>
        internal static string MangleChipData(string data)
        {
            return Regex.Replace(data, "\"", "'",
                                  RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }

        private bool IsNoCasetteLoadedOrHatchOpen(ExitCode exitCode)
        {
            // Only failures with command id 0x52 from library 0 are checked against the codes
            // below; anything else goes to HandleInstrumentExitCode.
            if (exitCode.CommandId != 0x52 || exitCode.LibraryId != 0)
            {
                return false;
            }

            switch (exitCode.ErrorCode)
            {
                case 0x67: // 103
                case 0x12F: // 303
                case 0x1C2: // 450
                case 0x24C: // 588
                case 0x24D: // 589
                case 0x24E: // 590
                    return true;

                default:
                    return false;
            }
        }

        private InstrumentActivityState RunDockInstrumentSteps()
        {
            bool repeat;
            int count = 1;
            ExitCode exitCode;
            do
            {
                // count starts at 1, so this block runs only on retries.
                if (count++ > 1)
                {
                    // After the first run the estimation time should 
                    // normally have been updated by the progress event.
                    // So we use the initial value.
                    EstimatedRuntime = this.initialEstimatedRuntime;
                    OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.EstimatedRuntimeChanged);
                }

                Logger.Info(string.Format(CultureInfo.InvariantCulture, "Dock chip {0}", Chip.ChipType));

                string cmd = "sequence -q dock.seq";
                // On success repeat is false, so continue leaves the loop and the method returns
                // Ready.
                if (Runner.TryRunCommand(cmd, CommandTimeout, out exitCode))
                {
                    repeat = false;
                    continue;
                }

                OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.None);

                repeat = false;
                if (IsNoCasetteLoadedOrHatchOpen(exitCode))
                {
                    // Blocks until the user chooses; Retry reruns the dock sequence, and any other
                    // choice falls through to Aborted.
                    var abortAndRetryHandler = ChipHandler.ReportChipHatchOpenAndWaitForAbortOrRetry();
                    OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.None);
                    if (abortAndRetryHandler == AbortRetry.Retry)
                    {
                        repeat = true;
                        continue;
                    }
                }
                else

                {
                    // Other errors end the loop with the state that HandleInstrumentExitCode
                    // gives.
                    return HandleInstrumentExitCode(cmd, exitCode);
                }

                return InstrumentActivityState.Aborted;
            }
            while (repeat);

            return InstrumentActivityState.Ready;
        }

        private InstrumentActivityState RunPostDockInstrumentSteps()
        {
            // From here on the activity may be aborted.
            _isAbortable = true;
            OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.None);
            if (_startStandby)
            {
                // Without standby the method returns Running, not Ready.
                return RunInstrumentCommand(StandbyHandler.GetStartStandbyInstrumentCommand(0), CommandTimeout);
            }

            return InstrumentActivityState.Running;
        }

        public override InstrumentActivityState MainProcedure()
        {
            _isAbortable = false;
            // The verification receives OnPauseStateChanged as its callback; a failed check aborts
            // before any instrument command is sent.
            if (!Handler.PumpVerification.VerifyPumpClamps(OnPauseStateChanged))
            {
                return InstrumentActivityState.Aborted;
            }

            InstrumentActivityState state = RunDockInstrumentSteps();

            bool saveChipData = (state == InstrumentActivityState.Ready);
            InstrumentActivityState saveChipDataState = InstrumentActivityState.Ready;
            if (saveChipData)
            {
                string cmd = InstrumentCommands.SaveChipData(Chip);
                // The result of the chip-data command becomes state; the wait and the database
                // update below run even if that command failed.
                state = RunInstrumentCommand(cmd, 60000);
                InstrumentHelper.WaitForTarget(30000, () => { return Handler.State; }, Solrato.Platform20.Control.Interfaces.Defines.ChipState.Docked);
                // Kept separate so that a database failure can replace a Ready result at the end.
                saveChipDataState = this.UpdateDatabase(_updateDatabasePostActivity);
            }

            var saveWasCompleted = state == InstrumentActivityState.Ready;
            if (state == InstrumentActivityState.Ready)
            {
                state = RunPostDockInstrumentSteps();
            }

            // Example: dock Ready, save Ready, standby Ready and database Ready give Running; dock
            // Ready, save Ready and standby Ready with a failed database update give the database
            // state.
            if (saveWasCompleted)
            {
                if (state == InstrumentActivityState.Ready)
                {
                    state = saveChipDataState;
                }

                if (state == InstrumentActivityState.Ready)
                {
                    state = InstrumentActivityState.Running;
                }
            }

            return state;
        }
    }
}
