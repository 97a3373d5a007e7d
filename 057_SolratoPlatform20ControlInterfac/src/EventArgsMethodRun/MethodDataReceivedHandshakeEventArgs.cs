namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;

    /// <summary>
    /// This class implements a simple interface for indicating that the data you have received
    /// has passed some back-stop change filter, panic monitoring checks, or whatever. The data
    /// maybe plotted or interpreted however you please, but you must then confirm that you are done
    /// handling it by calling the ConfirmThatDataIsReceived method.
    /// </summary>
    public class MethodDataReceivedHandshakeEventArgs : EventArgs, IDataReceivedHandshakeHandler
    {
        /// <summary>
        /// Every confirmation is passed on to this handler. A null handler fails only when
        /// ConfirmThatDataIsReceived is called.
        /// </summary>
        private readonly IDataReceivedHandshakeHandler _handshakeHandler;

        public MethodDataReceivedHandshakeEventArgs(IDataReceivedHandshakeHandler handshakeHandler)
        {
            _handshakeHandler = handshakeHandler;
        }

        public void ConfirmThatDataIsReceived()
        {
            _handshakeHandler.ConfirmThatDataIsReceived();
        }
    }
}
