namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event args raised when a status message has been signalled from the instrument
    /// </summary>
    public class StatusMessageEventArgs : CycleBaseEventArgs
    {

        #region Edit Properties

        public string Message { get; private set; }

        #endregion Edit Properties

        /// <summary>
        /// Provided methodData and dataSlot must be created by the client, and not directly passed on when 
        /// forwarding events from other threads.
        /// </summary>
        public StatusMessageEventArgs(object theClientMethodData, object theClientCycleData, string theMessage) : base()
        {
            // Both client objects are forwarded unchanged.
            ClientMethodData = theClientMethodData;
            ClientCycleData = theClientCycleData;
            Message = theMessage;
        }

    }
}
