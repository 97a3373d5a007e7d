namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for passing a notification message to the client.
    /// </summary>
    public class NotifiedEventArgs : CycleBaseEventArgs
    {
        #region Edit Properties

        public string Message { get; private set; }

        #endregion Edit Properties

        /// <summary>
        /// Provided methodData and dataSlot must be created by the client, and not directly passed on when 
        /// forwarding events from other threads.
        /// </summary>
        /// <param name="theClientMethodData">User-defined object for use by the client per method</param>
        public NotifiedEventArgs(object theClientMethodData, object theClientCycleData, string theMessage) : base()
        {
            // Both client objects are forwarded unchanged, and the message may be null.
            ClientMethodData = theClientMethodData;
            ClientCycleData = theClientCycleData;
            Message = theMessage;
        }

    }
}
