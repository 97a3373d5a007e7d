/*
 * Connects two sides of an interactive run by implementing both run interfaces. Run commands such
 * as start, estimate, end, abort and auto-stop are passed down to the handler received in
 * OnCallbackStarted. Status changes such as abort availability, countdown pause and requests for
 * the next command are passed up to the callback given to SetCallback. SetCallback must come
 * first, because every upward call uses that field without a null check. OnCallbackStarted stores
 * the handler and run, enables abort and requests a command. Abort, end, auto-stop and unexpected
 * exit each send RunData to UpdateMethodTemplateDefinition before clearing the started flag.
 */
using System;
using System.Threading.Tasks;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
    public class InteractiveRunInstrumentCallRouter : IInteractiveRunCallback, IInteractiveRunHandler
    {
        private IInteractiveRunHandler _interactiveRunHandler;

        private IInteractiveRunInstrumentCallRouterCallback _instrumentCallRouterCallback;
        /// <summary>
        /// Set to true only in OnCallbackStarted. It is reset to false by CurrentCallbackEnded,
        /// InstrumentUnexpectedExit, AbortInteractiveRun, EndInteractiveRun and
        /// AutoStopInteractiveRunAsync.
        /// </summary>
        private bool _isCallbackStarted;

        public void SetCallback(IInteractiveRunInstrumentCallRouterCallback instrumentCallRouterCallback)
        {
            // Rejects null so that the later upward calls, which do not check the field, have a
            // target.
            _instrumentCallRouterCallback = instrumentCallRouterCallback ?? throw new ArgumentNullException("instrumentCallRouterCallback");
        }

        public Run RunData { get; private set; }

        public void OnCallbackStarted(IInteractiveRunHandler interactiveRunHandler, Run runData)
        {
            _isCallbackStarted = true;
            // RunData is the value the end, abort, auto-stop and unexpected-exit paths pass to
            // UpdateMethodTemplateDefinition, so it must be stored here first.
            RunData = runData;
            _interactiveRunHandler = interactiveRunHandler;
            AbortEnabledChanged(true);
            // This is the same call CommandFinished makes with its success value, but here true is
            // passed before any command has run.
            _instrumentCallRouterCallback.WaitForNextReadyCommandToStart(true);
        }

        public bool IsCallbackStarted
        {
            get { return _isCallbackStarted; }
        }

        public void CurrentCallbackEnded()
        {
            // Abort is disabled before the flag clears, and RunData is not written back on this
            // path.
            AbortEnabledChanged(false);
            _isCallbackStarted = false;
        }

        public void CommandFinished(bool success)
        {
            _instrumentCallRouterCallback.WaitForNextReadyCommandToStart(success);
        }

        public void InstrumentUnexpectedExit()
        {
            _instrumentCallRouterCallback.UpdateMethodTemplateDefinition(RunData);
            _isCallbackStarted = false;
        }

        public void AbortEnabledChanged(bool isAbortEnabled)
        {
            _instrumentCallRouterCallback.AbortRunEnabledChanged(isAbortEnabled);
        }

        public void ProgressCountdownChanged(bool isPaused)
        {
            _instrumentCallRouterCallback.ProgressCountdownChanged(isPaused);
        }

        public TimeSpan EstimateRunTime(string mdl)
        {
            // Falls back to TimeSpan.Zero only when no handler has been received yet, that is,
            // before OnCallbackStarted; otherwise the handler's estimate is returned unchanged.
            return _interactiveRunHandler?.EstimateRunTime(mdl) ?? TimeSpan.Zero;
        }

        public void StartCommand(string mdl)
        {
            // Does nothing while no handler is set.
            _interactiveRunHandler?.StartCommand(mdl);
        }

        public void AbortInteractiveRun(bool abortWithWash)
        {
            _instrumentCallRouterCallback.UpdateMethodTemplateDefinition(RunData);
            // Unlike StartCommand, the handler is not null-checked here, so this needs
            // OnCallbackStarted to have run already.
            _interactiveRunHandler.AbortInteractiveRun(abortWithWash);
            _isCallbackStarted = false;
        }

        public void EndInteractiveRun()
        {
            // update template definition
            _instrumentCallRouterCallback.UpdateMethodTemplateDefinition(RunData);
            _interactiveRunHandler.EndInteractiveRun();
            _isCallbackStarted = false;
        }

        public void EndCycleAndStartNewCycle(string newCycleMdl)
        {
            _interactiveRunHandler.EndCycleAndStartNewCycle(newCycleMdl);
        }

        public async Task AutoStopInteractiveRunAsync()
        {
            _instrumentCallRouterCallback.UpdateMethodTemplateDefinition(RunData);
            await _interactiveRunHandler.AutoStopInteractiveRunAsync();
            // The flag is cleared only after the awaited stop completes; if the stop throws, the
            // flag stays true.
            _isCallbackStarted = false;
        }
    }
}
