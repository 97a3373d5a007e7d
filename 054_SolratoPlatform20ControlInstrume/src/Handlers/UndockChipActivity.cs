/*
 * Undocks a chip. After the pump clamps are verified, it runs the undock sequence, then sends a
 * command that names the chip keys of the config and status with nothing after each '='. It then
 * updates the database and waits for the chip handler to report Undocked. Each instrument step
 * returns its state at once when that state is not Ready, and the activity cannot be aborted.
 */
namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    using System;
    using System.Globalization;
    using Solrato.InstrumentCommunication;
    using Solrato.Platform20.Common.ExceptionManagement;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.InstrumentManagement.Activity;
    using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

    internal class UndockChipActivity : InstrumentCommandActivity
    {
        private readonly InstrumentPostActivity _updateDatabaseAfterUndockPostActivity;
        /// <summary>
        /// 20 * 1000 * 60 = 1,200,000, the timeout for the undock sequence.
        /// </summary>
        private const int _COMMAND_TIMEOUT = (20 * 1000) * 60;

        private ChipHandler Handler { get; set; }

        internal UndockChipActivity(InstrumentAddress address, ChipHandler handler,
                                    IInstrumentRun runner, InstrumentPostActivity updateDatabaseAfterUndockPostActivity, UsageHandler usageHandler,
                                    IExceptionHandler exceptionHandler, ILogHandler logHandler)
            : base(InstrumentActivityType.UndockChip,
                   ActivityRequirements.Docked,
                   address,
                   "Undock Chip",
                   runner, exceptionHandler)
        {
            _updateDatabaseAfterUndockPostActivity = updateDatabaseAfterUndockPostActivity;
            Name = "Control.Chip.Undock";
            DisplayName = "Ejecting chip";

            Logger = logHandler.GetLogger(this.GetType());
            Logger.Debug(TagName);


            Handler = handler;

            Information = TagName;
            var defaultTimes = usageHandler.DefaultTimes;
            // A null DefaultTimes gives a zero fallback estimate.
            this.SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, TimeSpan.FromSeconds(defaultTimes?.UndockTime ?? 0)));
        }

        protected override bool CanAbortWhenNotAborting()
        {
            // Never abortable, whatever the state.
            return false;
        }

        public override InstrumentActivityState MainProcedure()
        {
            if (!Handler.PumpVerification.VerifyPumpClamps(OnPauseStateChanged))
            {
                return InstrumentActivityState.Aborted;
            }

            Logger.Info("UnDock chip");
            InstrumentActivityState state = RunInstrumentCommand("sequence -q undock.seq", _COMMAND_TIMEOUT);
            if (state != InstrumentActivityState.Ready)
            {
                return state;
            }

            // Trace: this builds "config [Chip]Id= [Chip]Type= [Chip]Name=
            // [Chip]LotNr=\nStatusFile ChipId= ChipType= ChipName= ChipLotNr=". Join puts "= "
            // between the keys, and the format string adds the last '=' of each line.
            var cmd = string.Format(CultureInfo.InvariantCulture, "{0}{1}=\n{2}{3}=",
                                    "config ",
                                    string.Join("= ", "[Chip]Id", "[Chip]Type", "[Chip]Name", "[Chip]LotNr"),
                                    "StatusFile ",
                                    string.Join("= ", "ChipId", "ChipType", "ChipName", "ChipLotNr"));
            state = RunInstrumentCommand(cmd);
            if (state != InstrumentActivityState.Ready)
            {
                return state;
            }

            state = UpdateDatabase(_updateDatabaseAfterUndockPostActivity);
            // The wait runs whatever the database result is, and that result is what the method
            // returns.
            InstrumentHelper.WaitForTarget(30000, () => { return Handler.State; }, Solrato.Platform20.Control.Interfaces.Defines.ChipState.Undocked);
            return state;
        }
    }
}
