/*
 * Dispatches method callbacks by name to registered handlers. Names are matched
 * case-insensitively. StartCallback clones the matching handler with CreateInstance, remembers the
 * clone as the current callback and starts it. Instrument activity updates are forwarded to that
 * clone until WaitUntilFinished waits on it and clears it. Only one callback is tracked at a time:
 * starting another replaces the reference. Unknown names and exceptions thrown while starting are
 * logged and end the instrument command with an error pair instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class CallbackManager
    {
        /// <summary>
        /// Reports the literal text "null" when no callback is current.
        /// </summary>
        public string CurrentCallbackName => _currentCallback?.ToString() ?? "null";

        /// <summary>
        /// With OrdinalIgnoreCase, "aimfor" and "AIMFOR" both resolve to the AimFor handler.
        /// Dictionary.Add throws on a repeated name, so each name can be registered once.
        /// </summary>
        private readonly Dictionary<string, MethodCallbackBase> _callbackHandlers = new Dictionary<string, MethodCallbackBase>(StringComparer.OrdinalIgnoreCase);
        private MethodCallbackBase _currentCallback;

        public CallbackManager(IInstrumentCommunicationFactory instrumentCommunicationFactory,
            IWaitForTemperatureInternals waitForTemperatureInternals, Handlers.ModuleHandlerManager moduleHandlerManager, ICurrentState currentState,
            IInstrument instrument, ToolDefinitions toolDefinitions, IInteractiveRunCallback interactiveRunCallback)
        {
            // These instances serve only as prototypes. StartCallback starts the copies returned
            // by CreateInstance, never the registered objects.
            _callbackHandlers.Add("Wait4Temp", new Wait4TempCallback(instrumentCommunicationFactory, waitForTemperatureInternals));
            _callbackHandlers.Add("CreateReport", new CreateReportCallback(new AggregateReportGenerator(), toolDefinitions));
            _callbackHandlers.Add("DockChip", new DockChipCallback(moduleHandlerManager));
            _callbackHandlers.Add("NewIfc", new NewIfcCallback(currentState, moduleHandlerManager, instrument));
            _callbackHandlers.Add("AimFor", new AimForCallback(instrument, currentState));
            _callbackHandlers.Add("PreConcEval", new PreConcentrationCallback(currentState));
            _callbackHandlers.Add("TextFile", new TextFileDebugCallback());
            _callbackHandlers.Add("InteractiveRun", new InteractiveRunCallback(instrument, interactiveRunCallback));
            _callbackHandlers.Add("FlowCellFinder", new FlowCellFinderCallback(instrument, currentState));
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void StartCallback(IInstrumentCallback callback, IRunService runService, Run runData,
            IMethodCallbackEventRaiser eventRaiser)
        {
            if (_callbackHandlers.TryGetValue(callback.Name, out var commandLogic))
            // Callback command are always found. Command args could be bad, but that is command handlers problem..
            {
                try
                {
                    // The new copy replaces any previous current callback without waiting for it.
                    _currentCallback = commandLogic.CreateInstance();
                    // Only exceptions thrown before Start returns reach the catch below. An async
                    // void Start such as AimFor's reports later failures through its own
                    // ExitCommand calls.
                    _currentCallback.Start(callback, runService, runData, eventRaiser);
                }
                catch (Exception e)
                {
                    var logger = LogManager.GetLogger(this);
                    logger.Error(e);
                    logger.Error(FormattableString.Invariant(
                        $"Exception in callback command: \"{callback.Name}\", \"{callback.CommandLine}\" > {e.Message}"));
                    // A failure to start ends the instrument command with 65100/53. This is
                    // distinct from the unknown-name pair 65100/4 below.
                    callback.ExitCommand(65100, 53);
                }
            }
            else
            // This will prevent method from running. Suite workflow will pre-scan all MDL commands before sending them to instrument. If any call backs are missing, workflow stop and complain.
            {
                LogManager.GetLogger(this).Error(
                    $"Invalid unsupported callback command: \"{callback.Name}\", \"{callback.CommandLine}\"");
                callback.ExitCommand(65100, 4);
            }
        }

        public void InstrumentActivityUpdate(InstrumentActivityUpdateReason reason)
        {
            // Does nothing when no callback is current.
            _currentCallback?.OnInstrumentActivityUpdate(reason);
        }

        public bool WaitUntilFinished(TimeSpan timeout)
        {
            // With no current callback this returns true at once.
            var result = _currentCallback?.WaitUntilFinished(timeout) ?? true;
            // The reference is cleared whatever the wait returned, so a repeated call returns true
            // immediately.
            _currentCallback = null;
            return result;
        }
    }
}
