/*
 * Defines the instrument activities that the standby handler hands out: start, stop and kill
 * standby, switching the standby feature on or off, and priming. Each class passes its type,
 * requirement (Docked, except the enable switch, which needs Online), address and runner to
 * InstrumentCommandActivity. It sets its names and an initial runtime estimate from UsageHandler,
 * keyed by Name. In MainProcedure it sends one text command with a timeout through
 * RunInstrumentCommand. Only the start activity checks the pump clamps first, and it builds its
 * command through StandbyHandler.GetStartStandbyInstrumentCommand.
 */
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.Interfaces;
using System.Globalization;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class StartStandbyActivity : InstrumentCommandActivity
    {
        /// <summary>
        /// Number of standby days requested; it becomes the hour argument of the command built when
        /// MainProcedure runs.
        /// </summary>
        private int Days { get; set; }
        private readonly IPumpVerification _pumpVerification;

        internal StartStandbyActivity(
            InstrumentAddress address,
            IPumpVerification pumpVerification,
            IInstrumentRun runner,
            int days,
            UsageHandler usageHandler,
            IExceptionHandler exceptionHandler,
            ILogHandler logHandler)
            : base(
                InstrumentActivityType.StartStandby,
                ActivityRequirements.Docked,
                address,
                "Start Standby",
                runner,
                exceptionHandler)
        {
            _pumpVerification = pumpVerification;
            // Logger must be assigned before the Debug call below, and Name before GetUsageTime,
            // because the usage lookup is keyed by Name.
            Logger = logHandler.GetLogger(GetType());
            Name = "Control.Standby.Start";
            DisplayName = "Start standby";
            Logger.Debug("Creating StartStandbyActivity");
            Days = days;
            
            // Days is formatted with the invariant culture so the text does not vary with the
            // current culture; for example, 3 gives "Start Standby: 3 days".
            Information = "Start Standby: " + days.ToString(CultureInfo.InvariantCulture) + " days";
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, 5));
        }

        // ActivityBase
        public override InstrumentActivityState MainProcedure()
        {
            //Check if the reagents and diluentinlet pump clamps are set correctly
            if (!(_pumpVerification?.VerifyPumpClamps(OnPauseStateChanged) ?? false))
            {
                // Reached when there is no pump verifier or the clamps fail verification; the
                // activity stops without sending any standby command.
                return InstrumentActivityState.Stopped;
            }

            // For 3 days the command is "standby s -m72"; for 0 days it is plain "standby s" with
            // no duration argument.
            return RunInstrumentCommand(
                StandbyHandler.GetStartStandbyInstrumentCommand(Days),
                600000);
        }

    }

    internal class StopStandbyActivity : InstrumentCommandActivity
    {
        internal StopStandbyActivity(
            InstrumentAddress address,
            IInstrumentRun runner,
            UsageHandler usageHandler,
            IExceptionHandler exceptionHandler,
            ILogHandler logHandler)
            : base(
                InstrumentActivityType.StopStandby,
                ActivityRequirements.Docked,
                address,
                "Stop Standby",
                runner,
                exceptionHandler)
        {
            Logger = logHandler.GetLogger(GetType());
            Name = "Control.Standby.Stop";
            DisplayName = "Stop standby";
            Logger.Debug("Creating StopStandbyActivity");
            Information = TagName;
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, 5));
        }

        // ActivityBase
        public override InstrumentActivityState MainProcedure()
        {
            // Unlike StartStandbyActivity, no pump clamp check runs before this command.
            return RunInstrumentCommand(
                "standby h",
                300000);
        }
    }

    internal class KillStandbyActivity : InstrumentCommandActivity
    {
        internal KillStandbyActivity(
            InstrumentAddress address, 
            IInstrumentRun runner, 
            UsageHandler usageHandler, 
            IExceptionHandler exceptionHandler,
            ILogHandler logHandler)
            : base(
                InstrumentActivityType.KillStandby,
                ActivityRequirements.Docked,
                address,
                "Kill Standby",
                runner,
                exceptionHandler)
        {
            Name = "Control.Standby.Kill";
            // Same display name as StopStandbyActivity; the two differ in Name, which also keys
            // the usage estimate, and in the command sent.
            DisplayName = "Stop standby";
            Logger = logHandler.GetLogger(GetType());
            Logger.Debug("Creating KillStandbyActivity");
            Information = TagName;
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, 5));
        }

        // ActivityBase
        public override InstrumentActivityState MainProcedure()
        {
            return RunInstrumentCommand(
                "standby k",
                300000);
        }
    }

    /// <summary>
    /// Switches the instrument's standby feature on or off instead of starting a standby, so it
    /// needs only an Online instrument rather than a docked one.
    /// </summary>
    internal class EnableStandbyActivity : InstrumentCommandActivity
    {
        private readonly bool _enable;

        public EnableStandbyActivity(
            InstrumentAddress address, 
            IInstrumentRun runner, 
            bool enable, 
            UsageHandler usageHandler, 
            IExceptionHandler exceptionHandler,
            ILogHandler logHandler)
            : base(
                InstrumentActivityType.EnableStandby,
                ActivityRequirements.Online,
                address,
                "Enable Standby",
                runner,
                exceptionHandler)
        {
            _enable = enable;
            Name = "Control.Standby.Enable";
            DisplayName = "Enable standby";
            Logger = logHandler.GetLogger(GetType());
            Logger.Debug("Creating EnableStandbyActivity");
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, 2));
        }

        // ActivityBase
        public override InstrumentActivityState MainProcedure()
        {
            string command;
            // Command:
            // r - enable standby
            // d - disable standby
            if (_enable)
            {
                command = "standby r";
            }
            else
            {
                command = "standby d";
            }
            return RunInstrumentCommand(
                command,
                60000);
        }
    }

    /// <summary>
    /// Runs the ChangeAll.seq sequence through the instrument's Sequence command, with the largest
    /// timeout value of the activities here.
    /// </summary>
    internal class PrimeActivity : InstrumentCommandActivity
    {
        internal PrimeActivity(
            InstrumentAddress address,
            IInstrumentRun runner,
            UsageHandler usageHandler,
            IExceptionHandler exceptionHandler,
            ILogHandler logHandler)
            : base(
                InstrumentActivityType.Prime,
                ActivityRequirements.Docked,
                address,
                "Prime",
                runner,
                exceptionHandler)
        {
            Logger = logHandler.GetLogger(GetType());
            Name = "Control.Standby.Prime";
            DisplayName = "Prime";
            Logger.Debug("Creating PrimeActivity");
            Information = "Prime";
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, 45));
        }
        public override InstrumentActivityState MainProcedure()
        {
            return RunInstrumentCommand(
                "Sequence -q ChangeAll.seq",
                1800000
                );
        }
    }
}
