/*
 * Defines an activity that unlocks the door by running one instrument sequence, with a name-based
 * runtime estimate and an online requirement.
 */
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class UnlockDoorActivity : InstrumentCommandActivity
    {
        /// <summary>
        /// ActivityRequirements.Online means the activity needs a connected instrument.
        /// </summary>
        public UnlockDoorActivity(InstrumentAddress address, IInstrumentRun runner, UsageHandler usageHandler, IExceptionHandler exceptionHandler)
            : base(InstrumentActivityType.UnlockDoor, ActivityRequirements.Online, address, "Unlock door", runner, exceptionHandler)
        {
            // Name is set first because the usage time lookup in the estimate below is keyed by
            // it.
            Name = "Control.Hotel.UnlockDoor";
            DisplayName = "Unlock door";
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, 5));
        }

        public override InstrumentActivityState MainProcedure()
        {
            return RunInstrumentCommand("sequence -q UnlockDoor.seq", 60000);
        }
    }
}
