using System;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Interface for instant activities.
    /// </summary>
    public interface IInstrumentInstantActivityStarter
    {
        /// <summary>
        /// Start instant activity "Open Door".
        /// </summary>
        /// <param name="requestId">Id of the instant activity. The Id is used to stop the activity.</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity OpenDoor(Guid requestId);

        /// <summary>
        /// Start instant activity "Turn Light On".
        /// </summary>
        /// <param name="requestId">Id of the instant activity. The Id is used to stop the activity.</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity TurnLightOn(Guid requestId);

        /// <summary>
        /// Start instant activity "Turn Light Off".
        /// </summary>
        /// <param name="requestId">Id of the instant activity. The Id is used to stop the activity.</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity TurnLightOff(Guid requestId);

        /// <summary>
        /// Start instant activity "Open Chip Hatch".
        /// </summary>
        /// <param name="requestId">Id of the priority instant activity. The Id is used to stop the activity.</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity OpenChipHatch(Guid requestId);

        /// <summary>
        /// Start instant activity "Lock Door".
        /// </summary>
        /// <param name="requestId">Id of the instant activity. The Id is used to stop the activity.</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity LockDoor(Guid requestId);

        /// <summary>
        /// Start instant activity "Unlock Door".
        /// </summary>
        /// <param name="requestId">Id of the instant activity. The Id is used to stop the activity.</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity UnlockDoor(Guid requestId);

        /// <summary>
        /// Start instant activity "Abort".
        /// </summary>
        /// <param name="requestId">Id of the activity to be aborted</param>
        /// <param name="abortParameters">Properties decideding how th abort should be done (Washing/No washing)</param>
        void Abort(
            Guid requestId,
            InstrumentActivityQueue.InstrumentActivityParametersAbort abortParameters);

        /// <summary>
        /// Start an instant activity "StartStandby".
        /// Consider to use Standby queue manager instead.
        /// </summary>
        /// <param name="requestId">Id of the priority instant activity. The Id is used to stop the activity.</param>
        /// <param name="standbyParameters">Standby settings</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity StartStandby(
            Guid requestId,
            InstrumentActivityQueue.InstrumentActivityParametersStandby standbyParameters);

        /// <summary>
        /// Start an instant activity "StopStandby".
        /// Consider to use Standby queue manager instead.
        /// </summary>
        /// <param name="requestId">Id of the priority instant activity. The Id is used to stop the activity.</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity StopStandby(Guid requestId);

        /// <summary>
        /// Start an instant activity "KillStandby".
        /// Consider to use Standby queue manager instead.
        /// </summary>
        /// <param name="requestId">Id of the priority instant activity. The Id is used to stop the activity.</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity KillStandby(Guid requestId);

        /// <summary>
        /// Start an instant activity "EnableStandby".
        /// Consider to use Standby queue manager instead.
        /// </summary>
        /// <param name="requestId">Id of the priority instant activity. The Id is used to stop the activity.</param>
        /// <param name="standbyParams">Standby settings.</param>
        /// <returns>The instrument activity object or null if the instrument cannot start this action.</returns>
        IInstrumentActivity EnableStandby(Guid requestId,
            InstrumentActivityQueue.InstrumentActivityParametersEnableStandby standbyParams);
    }
}
