using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for indicating the client that a cycle is ready.
    /// </summary>
    public class CycleReadyEventArgs : CycleBaseEventArgs
    {
        #region Edit Properties

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public int CycleNumber { get; private set; }

        #endregion Edit Properties

        /// <summary>
        /// Provided methodData and dataSlot must be created by the client, and not directly passed on when 
        /// forwarding events from other threads.
        /// </summary>
        /// <param name="theClientMethodData">User-defined object for use by the client per method</param>
        /// <param name="theClientCycleData">User-defined object for use by the client per cycle</param>
        /// <param name="cycleNumber">cycle and client cycle data must be forwarded</param>
        public CycleReadyEventArgs(object theClientMethodData, object theClientCycleData, int cycleNumber) : base()
        {
            // Both client objects are passed straight through so the handler gets back the
            // client's own per-method and per-cycle data.
            ClientMethodData = theClientMethodData;
            ClientCycleData = theClientCycleData;
            CycleNumber = cycleNumber;
        }

    }
}
