namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;

    using Solrato.InstrumentCommunication;
    using Solrato.Platform20.Common.Logging;

    /// <summary>
    /// Thread based waiter for R point queue to become empty before reporting back to client
    /// </summary>
    internal class RPWaitEngineThread
    {
        #region Fields

        private readonly InstrumentLink _callBackLink;
        private readonly InstrumentLink _sequenceLink;
        private readonly ZeroTriggeredCounterEvent _reportPointsReadyEvent;
        /// <summary>
        /// Invoked on the wait thread before CALLBACK is queued.
        /// </summary>
        private readonly Action _synchronizeWithClient;
        private Thread _thread;

        #endregion

        #region Public and overriden functions

        public RPWaitEngineThread(InstrumentLink callBackLink, InstrumentLink sequenceLink, ZeroTriggeredCounterEvent reportPointsReadyEvent, Action synchronizeWithClient)
        {
            this._callBackLink = callBackLink;
            this._sequenceLink = sequenceLink;
            this._reportPointsReadyEvent = reportPointsReadyEvent;
            this._synchronizeWithClient = synchronizeWithClient;
        }

        /// <summary>
        /// Inform the thread that the method is about to end and that it should wait for all R points to be added.
        /// </summary>
        public void StartWaitingForReportPoints()
        {
            lock (this)
            {
                // A second call starts another thread and overwrites the field; each thread queues
                // its own CALLBACK.
                this._thread = new Thread(this.WaitForReportPointsThreadProcedure) { Name = "RPWAIT" };
                this._thread.Start();
            }
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Called when worker thread initially starts
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")] // We don't want any exceptions (that we don't expect at least) to cross the thread context boundry.
        private void WaitForReportPointsThreadProcedure()
        {
            try
            {
                // Wait for a signal the pending R point queue is empty
                WaitHandle.WaitAny(new WaitHandle[] { this._reportPointsReadyEvent.WaitHandle, this._sequenceLink.ReadyWaitHandle });

                this._thread = null;

                // Make sure that the instrument control is in read data state, otherwise
                // curves read AFTER the last R point has been processed may be lost
                this._synchronizeWithClient.Invoke();

                // Send CALLBACK command to client, executing control is expecting a command reply
                // NOTE: This may happen after sequence completion and link closing 
                this._callBackLink.QueueCommand(FormattableString.Invariant($"CALLBACK -a0"));
            }
            catch (Exception ex)
            {
                // Logged only: an exception here is not passed back, and no CALLBACK is sent.
                LogManager.GetLogger<RPWaitEngineThread>(this).Error(ex);
            }
        }
        #endregion
    }
}
