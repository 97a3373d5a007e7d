/*
 * Records whether an abort was followed by a disconnect and then a reconnect; a call out of that
 * order clears the record to None.
 */
namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class AbortStateDetector
    {
        #region Private members

        private AbortState _state;

        private enum AbortState
        {
            None = 0,
            Aborted = 1,
            AbortedDisconnected = 2,
            AbortedConnected = 3,
        }

        #endregion

        public void Abort()
        {
            _state = AbortState.Aborted;
        }

        public void Disconnect()
        {
            // Only a first Disconnect after Abort advances; a second Disconnect, or one from
            // AbortedConnected, falls back to None.
            _state = _state == AbortState.Aborted ? AbortState.AbortedDisconnected : AbortState.None;
        }

        public void Connect()
        {
            _state = _state == AbortState.AbortedDisconnected ? AbortState.AbortedConnected : AbortState.None;
        }

        public void Reset()
        {
            _state = AbortState.None;
        }

        public bool WasAborted
        {
            get
            {
                // True in every state but None, so a finished abort, disconnect, connect cycle
                // still counts until Reset or an out-of-order call.
                return _state == AbortState.Aborted || _state == AbortState.AbortedDisconnected || _state == AbortState.AbortedConnected;
            }
        }
    }
}
