/*
 * Routes method-run notifications from the instrument, and temperature-wait signals from the
 * control software, to whichever IMethodRunCallback is currently registered. The constructor
 * subscribes every handler and Dispose unsubscribes them, so the two listener methods must stay
 * mirror images. Each handler optionally logs at debug level and then calls the matching On...
 * method of the registered callback. When no callback is set, events are dropped, except the
 * data-received handshake, which is confirmed here instead. SetCurrentlyRunningMethod can be
 * called at any time, and later events go to the new callback.
 */
using System;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    /// <summary>
    /// A single instance holds one callback slot, so only one method run receives instrument events
    /// at a time.
    /// </summary>
    public class InstrumentActivityMethodCallbackManager : IDisposable
    {
        /// <summary>
        /// Must not be null: the constructor subscribes to its events straight away, and a null
        /// value would throw before construction finishes.
        /// </summary>
        private readonly IInstrumentCallbackEvents _instrumentCallbackEvents;
        /// <summary>
        /// Also needed at construction, because its WaitForTemperature property is read while
        /// subscribing.
        /// </summary>
        private readonly IControlSoftware _controlSoftware;
        /// <summary>
        /// Stays null when no log handler is given, which is why every handler checks it before
        /// logging.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Target of all forwarded events; null means nothing is running, and each handler checks
        /// it before calling through.
        /// </summary>
        private IMethodRunCallback _currentlyRunningMethod;
        /// <summary>
        /// Makes Dispose idempotent, so the event subscriptions are removed only once.
        /// </summary>
        private bool _disposed;

        public InstrumentActivityMethodCallbackManager(IInstrumentCallbackEvents instrumentCallbackEvents,
                                               ILogHandler logHandler,
                                               IControlSoftware controlSoftware)
        {
            _instrumentCallbackEvents = instrumentCallbackEvents;
            _controlSoftware = controlSoftware;
            // Logging is optional; a null log handler leaves the manager working silently.
            if (logHandler != null)
            {
                _logger = logHandler.GetLogger(GetType());
            }
            // Subscriptions start at construction, so events that arrive before
            // SetCurrentlyRunningMethod is called find no callback and are dropped, apart from
            // auto-confirmed handshakes.
            AddInstrumentEventListeners();
        }

        /// <summary>
        /// Replaces the callback without any check; passing null detaches the current run so later
        /// events are ignored.
        /// </summary>
        public void SetCurrentlyRunningMethod(IMethodRunCallback currentlyRunningMethod)
        {
            _currentlyRunningMethod = currentlyRunningMethod;
        }

        /// <summary>
        /// Every subscription added here has a matching removal in RemoveInstrumentEventListeners.
        /// A handler added only here keeps receiving events after Dispose, and the event source
        /// keeps this object reachable through it.
        /// </summary>
        private void AddInstrumentEventListeners()
        {
            _instrumentCallbackEvents.MethodBurstNotification +=
                _instrument_MethodBurstNotification;

            _instrumentCallbackEvents.MethodDataReceivedHandshake += _instrumentCallbackEvents_MethodDataReceivedHandshake;

            _instrumentCallbackEvents.MethodRunStarted +=
                Instrument_MethodRunStarted;
            _instrumentCallbackEvents.MethodRunReady +=
                Instrument_MethodRunReady;

            _instrumentCallbackEvents.MethodCycleStarted +=
                Instrument_MethodCycleStarted;
            _instrumentCallbackEvents.MethodCycleReady +=
                Instrument_MethodCycleReady;

            _instrumentCallbackEvents.MethodCurveStarted +=
                Instrument_MethodCurveStarted;
            _instrumentCallbackEvents.MethodCurveReady +=
                Instrument_MethodCurveReady;
            _instrumentCallbackEvents.MethodCurveDataAppend +=
                Instrument_MethodCurveDataAppend;

            _instrumentCallbackEvents.MethodInjectionDataAdded +=
                Instrument_MethodInjectionDataAdded;
            _instrumentCallbackEvents.MethodInjectionDataReady +=
                Instrument_MethodInjectionDataReady;
            _instrumentCallbackEvents.MethodInjectionDataStarted +=
                Instrument_MethodInjectionDataStarted;

            _instrumentCallbackEvents.MethodReportPointAdded +=
                Instrument_MethodReportPointAdded;
            _instrumentCallbackEvents.MethodCycleEventsAdded +=
                Instrument_MethodCycleEventsAdded;
            _instrumentCallbackEvents.MethodNotified +=
                Instrument_MethodNotified;
            _instrumentCallbackEvents.MethodStatusMessage +=
                Instrument_MethodStatusMessage;
            _instrumentCallbackEvents.ToolReportUpdated +=
                Instrument_ToolReportUpdated;

            // Temperature waiting is optional; without it, the callback never receives
            // WaitingForStableTemperature.
            if(_controlSoftware.WaitForTemperature != null)
            {
                _controlSoftware.WaitForTemperature.StartWaiting += ControlSoftwareStartWaitingForStableTemperature;
                _controlSoftware.WaitForTemperature.ReadyWaiting += ControlSoftwareReadyWaitingForStableTemperature;
            }
        }

        /// <summary>
        /// Ready ends the wait, so false is passed. Start passes true, which lets the callback
        /// track a waiting state across the two events.
        /// </summary>
        private void ControlSoftwareReadyWaitingForStableTemperature(object sender, EventArgs e)
        {
            _currentlyRunningMethod?.WaitingForStableTemperature(false);
        }

        private void ControlSoftwareStartWaitingForStableTemperature(object sender, EventArgs e)
        {
            _currentlyRunningMethod?.WaitingForStableTemperature(true);
        }

        /// <summary>
        /// Called only from Dispose(true), and it removes exactly the handlers that
        /// AddInstrumentEventListeners attached.
        /// </summary>
        private void RemoveInstrumentEventListeners()
        {
            _instrumentCallbackEvents.MethodBurstNotification -=
                _instrument_MethodBurstNotification;

            _instrumentCallbackEvents.MethodDataReceivedHandshake -= _instrumentCallbackEvents_MethodDataReceivedHandshake;

            _instrumentCallbackEvents.MethodRunStarted -=
                Instrument_MethodRunStarted;
            _instrumentCallbackEvents.MethodRunReady -=
                Instrument_MethodRunReady;

            _instrumentCallbackEvents.MethodCycleStarted -=
                Instrument_MethodCycleStarted;
            _instrumentCallbackEvents.MethodCycleReady -=
                Instrument_MethodCycleReady;

            _instrumentCallbackEvents.MethodCurveStarted -=
                Instrument_MethodCurveStarted;
            _instrumentCallbackEvents.MethodCurveReady -=
                Instrument_MethodCurveReady;
            _instrumentCallbackEvents.MethodCurveDataAppend -=
                Instrument_MethodCurveDataAppend;

            _instrumentCallbackEvents.MethodInjectionDataAdded -=
                Instrument_MethodInjectionDataAdded;
            _instrumentCallbackEvents.MethodInjectionDataReady -=
                Instrument_MethodInjectionDataReady;
            _instrumentCallbackEvents.MethodInjectionDataStarted -=
                Instrument_MethodInjectionDataStarted;

            _instrumentCallbackEvents.MethodReportPointAdded -=
                Instrument_MethodReportPointAdded;
            _instrumentCallbackEvents.MethodCycleEventsAdded -=
                Instrument_MethodCycleEventsAdded;
            _instrumentCallbackEvents.MethodNotified -=
                Instrument_MethodNotified;
            _instrumentCallbackEvents.MethodStatusMessage -=
                Instrument_MethodStatusMessage;
            _instrumentCallbackEvents.ToolReportUpdated -=
                Instrument_ToolReportUpdated;

            // The property is read again here, so the handlers are detached from whatever object
            // it returns at disposal time.
            if(_controlSoftware.WaitForTemperature != null)
            {
                _controlSoftware.WaitForTemperature.StartWaiting -= ControlSoftwareStartWaitingForStableTemperature;
                _controlSoftware.WaitForTemperature.ReadyWaiting -= ControlSoftwareReadyWaitingForStableTemperature;
            }
        }

        /// <summary>
        /// The handlers from here on share one pattern: build and write a debug message only when
        /// debug logging is on, then forward the same event args unchanged to the callback.
        /// </summary>
        private void _instrument_MethodBurstNotification(object sender, MethodBurstNotificationEventArgs e)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("_instrument_MethodBurstNotification : " + e.Reason);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnBurstNotification(e);
        }

        private void _instrumentCallbackEvents_MethodDataReceivedHandshake(object sender, MethodDataReceivedHandshakeEventArgs e)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("_instrument_MethodDataReceivedHandshake");

            // With no run registered, nobody else would answer the handshake, so it is confirmed
            // here and the handler returns at once.
            if(_currentlyRunningMethod == null)
            {
                e.ConfirmThatDataIsReceived();
                return;
            }
            // With a run registered, confirming the handshake is left to the callback's
            // OnDataReceivedHandshake.
            _currentlyRunningMethod.OnDataReceivedHandshake(e);
        }

        /// <summary>
        /// The args are dereferenced for the log message, so a null Run shows up only when debug
        /// logging is enabled.
        /// </summary>
        private void Instrument_MethodRunStarted(object sender, MethodRunStartedEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug ("Instrument_MethodRunStarted : " + args.Run.Name);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnRunStarted(args);
        }

        /// <summary>
        /// Cycle handlers log the cycle's number next to the run name, which ties a message to one
        /// cycle within a run.
        /// </summary>
        private void Instrument_MethodCycleStarted(object sender, MethodCycleStartedEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodCycleStarted Run: " + args.Run.Name + " Cycle: " +
                              args.Cycle.CycleNumber);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnCycleStarted(args);
        }

        /// <summary>
        /// Curve events carry run, cycle and curve, and all three are named in the log line.
        /// </summary>
        private void Instrument_MethodCurveStarted(object sender, MethodCurveStartedEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodCurveStarted Run: " + args.Run.Name + " Cycle: " +
                              args.Cycle.CycleNumber + " Curve: " + args.Curve.CurveName);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnCurveStarted(args);
        }

        /// <summary>
        /// Can be raised many times per curve as data arrives, and each call is forwarded on its
        /// own.
        /// </summary>
        private void Instrument_MethodCurveDataAppend(object sender, MethodCurveDataAddedEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodCurveDataAppend Run: " + args.Run.Name + " Cycle: " +
                              args.Cycle.CycleNumber + " Curve: " + args.Curve.CurveName);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnCurveDataAppend(args);
        }

        private void Instrument_MethodCurveReady(object sender, MethodCurveReadyEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodCurveReady Run: " + args.Run.Name + " Cycle: " +
                              args.Cycle.CycleNumber + " Curve: " + args.Curve.CurveName);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnCurveReady(args);
        }


        private void Instrument_MethodCycleReady(object sender, MethodCycleReadyEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodCycleReady Run: " +
                              args.Run.Name + " Cycle: " + args.Cycle.CycleNumber);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnCycleReady(args);
        }

        private void Instrument_MethodRunReady(object sender, MethodRunReadyEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodRunReady Run: " + args.Run.Name);

            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnRunReady(args);
        }

        /// <summary>
        /// Reads the run through args.Cycle.Run because these args expose the run via the cycle.
        /// </summary>
        private void Instrument_MethodCycleEventsAdded(object sender, MethodCycleEventEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodCycleEventsAdded Run: " + args.Cycle.Run.Name + " Cycle: " +
                              args.Cycle.CycleNumber);

            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnCycleEventsAdded(args);
        }


        /// <summary>
        /// Only the curve id is logged, since these args are used here only through Curve.
        /// </summary>
        private void Instrument_MethodReportPointAdded(object sender, MethodReportPointAddedEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodReportPointAdded Curve: " + args.Curve.CurveId);

            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnReportPointAdded(args);
        }

        /// <summary>
        /// The three injection-data handlers share one args type and differ only in which callback
        /// method they call.
        /// </summary>
        private void Instrument_MethodInjectionDataStarted(object sender, MethodInjectionDataEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodInjectionDataStarted Run: " + args.Cycle.Run.Name + " Cycle: " +
                              args.Cycle.CycleNumber);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnInjectionDataStarted(args);
        }

        private void Instrument_MethodInjectionDataReady(object sender, MethodInjectionDataEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodInjectionDataReady Run: " + args.Cycle.Run.Name + " Cycle: " +
                              args.Cycle.CycleNumber);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnInjectionDataReady(args);
        }

        private void Instrument_MethodInjectionDataAdded(object sender, MethodInjectionDataEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodCycleEventsAdded Run: " + args.Cycle.Run.Name + " Cycle: " +
                              args.Cycle.CycleNumber);
            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnInjectionDataAdded(args);
        }

        /// <summary>
        /// Forwarded without any filtering; the callback decides what a notification means for the
        /// run.
        /// </summary>
        private void Instrument_MethodNotified(object sender, MethodNotifiedEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodNotified Run: " + args.Run.Name);

            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnMethodNotified(args);
        }

        private void Instrument_MethodStatusMessage(object sender, MethodStatusMessageEventArgs args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_MethodStatus Run: " + args.Run.Name);

            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnMethodStatusMessage(args);
        }


        /// <summary>
        /// Logs no details, but forwards the full args to the callback.
        /// </summary>
        private void Instrument_ToolReportUpdated(object sender, ToolReportUpdatedEventArgs e)
        {
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug("Instrument_ToolReportUpdated");

            if(_currentlyRunningMethod != null)
                _currentlyRunningMethod.OnToolReportUpdated(e);
        }

        /// <summary>
        /// Runs only when Dispose was never called. It passes false, so no event handlers are
        /// touched from the finalizer thread and the object is only marked disposed.
        /// </summary>
        ~InstrumentActivityMethodCallbackManager()
        {
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Unsubscribes everything, then suppresses the finalizer because nothing is left for it to
        /// do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Derived classes that override this should call the base, or the instrument subscriptions
        /// are never removed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            // True only on the Dispose() path, which is the only place listeners are removed.
            if (disposing)
            {
                RemoveInstrumentEventListeners();
            }
            // Set on both paths, so a second Dispose or a later finalizer returns at the guard.
            _disposed = true;
        }

        #endregion
    }
}
