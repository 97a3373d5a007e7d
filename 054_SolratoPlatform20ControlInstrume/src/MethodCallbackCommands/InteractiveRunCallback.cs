/*
 * Starts an interactive run: with no arguments it creates an InteractiveRunHandler for the
 * callback, tells the interactive run listener about it along with the run data, and starts the
 * handler's command loop without awaiting it. Instrument activity updates about abort state and
 * progress countdown are passed on to the handler. WaitUntilFinished ends the run through the
 * handler and drops it. Any exception during start is logged and exits with code 56.
 */
using System;
using System.Threading.Tasks;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class InteractiveRunCallback : MethodCallbackBase
    {
        private readonly IInteractiveRunCallback _interactiveRunCallback;
        private readonly IInstrument _instrument;
        private Task _mdlInstrumentTask;
        /// <summary>
        /// Null before Start and again after WaitUntilFinished, which is why every use goes through
        /// the null-conditional operator.
        /// </summary>
        private InteractiveRunHandler _runHandler;

        internal InteractiveRunCallback(IInstrument instrument, IInteractiveRunCallback interactiveRunCallback)
        {
            _interactiveRunCallback = interactiveRunCallback;
            _instrument = instrument;
        }

        public override MethodCallbackBase CreateInstance()
        {
            return new InteractiveRunCallback(_instrument, _interactiveRunCallback);
        }

        public override void Start(IInstrumentCallback callback, IRunService runService, Run runData, IMethodCallbackEventRaiser eventRaiser)
        {
            try
            {
                // This callback accepts no arguments; any argument exits with code 55.
                if (callback.Arguments.Count != 0)
                {
                    // Invalid arguments (only {0} for {1})
                    callback.ExitCommand(65100, 55);
                    return;
                }

                _runHandler = new InteractiveRunHandler(_instrument, callback, _interactiveRunCallback);

                // The listener may be null here, in which case no start notice is sent.
                _interactiveRunCallback?.OnCallbackStarted(_runHandler, runData);

                // The loop keeps running after Start returns; it stops only when the handler's
                // cancellation source is cancelled.
                _mdlInstrumentTask = _runHandler.WaitAndProcessNextCommand();
            }
            catch (Exception e)
            {
                LogManager.GetLogger<InteractiveRunCallback>(this).Error(e);
                callback.ExitCommand(65100, 56);
            }
        }

        public override void OnInstrumentActivityUpdate(InstrumentActivityUpdateReason reason)
        {
            switch (reason)
            {
                case InstrumentActivityUpdateReason.AbortEnabledChanged:
                    // Sends the instrument's current abort flag, or false when there is no
                    // instrument.
                    _runHandler?.OnAbortEnabledChanged(_instrument?.IsAbortEnabled ?? false);
                    break;
                case InstrumentActivityUpdateReason.ProgressCountdownResumed:
                    _runHandler?.OnProgressCountdownChanged(true);
                    break;
                case InstrumentActivityUpdateReason.ProgressCountdownPaused:
                    _runHandler?.OnProgressCountdownChanged(false);
                    break;
            }

            base.OnInstrumentActivityUpdate(reason);
        }

        /// <summary>
        /// The timeout is not used: it disables abort, ends the interactive run, clears the handler
        /// and returns true at once.
        /// </summary>
        public override bool WaitUntilFinished(TimeSpan timeout)
        {
            _runHandler?.OnAbortEnabledChanged(false);
            _runHandler?.EndInteractiveRun();
            _runHandler = null;
            return true;
        }
    }
}
