/*
 * Toggles FreezeUpdates on the shared ClientUpdateRegulator. PauseUpdatesUntilReceiveConfirmation
 * sets it true, and ConfirmThatDataIsReceived sets it false again once the receiver confirms.
 */
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.MethodRun;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    internal class MethodDataReceivedHandshakeHandler : IDataReceivedHandshakeHandler
    {
        readonly ClientUpdateRegulator _updateRegulator;
        public MethodDataReceivedHandshakeHandler(ClientUpdateRegulator updateRegulator)
        {
            _updateRegulator = updateRegulator;
        }
        public void ConfirmThatDataIsReceived()
        {
            this._updateRegulator.FreezeUpdates = false;
        }
        internal void PauseUpdatesUntilReceiveConfirmation()
        {
            this._updateRegulator.FreezeUpdates = true;
        }
    }
}
