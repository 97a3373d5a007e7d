/*
 * Passes every dispatcher call straight to a destination dispatcher, except cycle events, which it
 * holds in a list while freezing is on. FreezeCycleEvents(false) replays the held events to the
 * destination in arrival order, empties the list and then turns freezing off. A buffer built with
 * freezeCycleEvents true holds cycle events from the start until the first unfreeze.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Metadata;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    class ClientEventDelayBuffer : IClientEventDispatcher, IUnhandledExceptionDispatcher
    {
        /// <summary>
        /// Holds cycle events that arrived while frozen, oldest first, with no size limit.
        /// </summary>
        private List<CycleBaseEventArgs> _eventBuffer = new List<CycleBaseEventArgs>(); //NOSONAR instance per thread so no thread safety needed.
        private IClientEventDispatcher _destination;
        private bool _freezeCycleEvents;
 
        public ClientEventDelayBuffer(IClientEventDispatcher destination, bool freezeCycleEvents)
        {
            _destination = destination;
            _freezeCycleEvents = freezeCycleEvents;
        }

        public void FreezeCycleEvents(bool freeze)
        {
            //Clear the event list if we are going to unfreeze the events
            if (!freeze)
            {
                //clear the list and release object.
                foreach(CycleBaseEventArgs evnt in _eventBuffer)
                {
                    //Fire the unfreeze
                    _destination.FireOrCacheEventFromCycle(evnt);
                }
                // Clearing after the replay means a later unfreeze does not send the same events
                // again; calling with true while already frozen keeps the held events.
                _eventBuffer.Clear();
            }

            _freezeCycleEvents = freeze;
        }

        #region IClientEventDispatcher Members
        public void FireUnhandledException(Exception theException)
        {
            _destination.FireUnhandledException(theException);

        }
        public void TerminateWithError(MethodRunExitCode errorCode, Exception exception)
        {
            _destination.TerminateWithError(errorCode, exception);
        }

        public void TerminateWithError(ExitCode theExitCode)
        {
            _destination.TerminateWithError(theExitCode);
        }


        public void FireDipReady(DipReadyEventArgs argument)
        {
            _destination.FireDipReady(argument);
        }


        public void FireRunDataAdded(MetadataItem metadata)
        {
            _destination.FireRunDataAdded(metadata);
        }

        public void FireRuntimeEstimateUpdate(RuntimeEstimateUpdateEventArgs e)
        {
            _destination.FireRuntimeEstimateUpdate(e);
        }

        public void FireSimulatorUpdateChipInfo(SimulatorUpdateChipInfoEventArgs e)
        {
            _destination.FireSimulatorUpdateChipInfo(e);
        }

        public void FireOrCacheEventFromCycle(CycleBaseEventArgs e)
        {
            // Example: A and B arrive while frozen and C arrives after unfreezing; the destination
            // sees A, B, C.
            if(_freezeCycleEvents)
            {
                _eventBuffer.Add(e);
                return;
            }

            _destination.FireOrCacheEventFromCycle(e);
        }
        public void CheckTimeToSend()
        {
            _destination.CheckTimeToSend();
        }

        /// <summary>
        /// The timeout is passed through unchanged, and events still held in the buffer are not
        /// flushed by this call.
        /// </summary>
        public bool TryWaitForAllPendingInstrumentData(int timeoutTime)
        {
            return _destination.TryWaitForAllPendingInstrumentData(timeoutTime); //NOSONAR Synchronous wait on purpose
        }
        #endregion
    }
}
