using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// Opens the door; unlike lock and unlock it needs no online requirement.
    /// </summary>
    internal class OpenDoorActivity : InstrumentCommandActivity
    {
        /// <summary>
        /// Exit codes are matched as a module id plus code pair, so both values must agree to count
        /// as the locked case.
        /// </summary>
        private const int ExitcodeOpendoorModuleId = 232;
        private const int ExitcodeOpendoorLocked = 25;

        public OpenDoorActivity(InstrumentAddress address, IInstrumentRun runner, UsageHandler usageHandler, IExceptionHandler exceptionHandler)
            : base(InstrumentActivityType.OpenDoor, ActivityRequirements.None, address, "Open door", runner, exceptionHandler)
        {
            Name = "Control.Hotel.OpenDoor";
            DisplayName = "Open door";
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, 5));
        }

        public override InstrumentActivityState MainProcedure()
        {
            var state = RunInstrumentCommand("sequence -q OpenDoor.seq", 60000);
            if (state == InstrumentActivityState.Failed)
            {
                // Getting exit-code 25 from OpenDoor.seq sequence means that the door is locked.
                // However, there is no error or fault on the instrument; a message is displayed
                // to the user saying that they should press the open button.
                if (LastExitCode.Equals(ExitcodeOpendoorModuleId, ExitcodeOpendoorLocked))
                {
                    // A locked door is reported as aborted rather than failed, so no instrument
                    // fault is raised; any other failure stays failed.
                    state = InstrumentActivityState.Aborted;
                }
            }

            return state;
        }
    }
}
