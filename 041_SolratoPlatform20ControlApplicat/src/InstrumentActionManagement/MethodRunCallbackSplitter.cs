/*
 * Fans every IMethodRunCallback notification out to a list of handlers, so several listeners can
 * follow the same method run through one callback object. Each method loops over the handlers in
 * the order they were added and forwards the same argument to each one. Handlers come from the
 * constructors and from AddHandler, and none is ever removed. An exception from one handler ends
 * the loop, so the handlers after it do not receive that notification.
 */
using System;

using System.Collections.Generic;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    public class MethodRunCallbackSplitter : IMethodRunCallback
    {
        /// <summary>
        /// Counts registrations, not distinct objects. A handler added twice counts twice and is
        /// also called twice per event.
        /// </summary>
        public Int32 NumberOfHandlers
        {
            get { return _handlers.Count; }
        }

        /// <summary>
        /// An unsynchronized list read by every forwarding method. Adding a handler while a
        /// notification is being forwarded, for example from inside a handler, makes the List
        /// enumerator throw InvalidOperationException.
        /// </summary>
        private readonly List<IMethodRunCallback> _handlers = new List<IMethodRunCallback>();

        /// <summary>
        /// Starts the list with exactly one handler, stored as given.
        /// </summary>
        public MethodRunCallbackSplitter(IMethodRunCallback callback)
        {
            _handlers.Add(callback);
        }
        
        /// <summary>
        /// handler1 is always notified before handler2.
        /// </summary>
        public MethodRunCallbackSplitter(IMethodRunCallback handler1, IMethodRunCallback handler2)
        {
            _handlers.Add(handler1);
            _handlers.Add(handler2);
        }

        /// <summary>
        /// Appended after the existing handlers, so it is notified last.
        /// </summary>
        public void AddHandler(IMethodRunCallback callback)
        {
            _handlers.Add(callback);
        }
      
        /// <summary>
        /// Handlers run one after another on the calling thread, so a slow handler delays every
        /// handler after it.
        /// </summary>
        public void OnBurstNotification(MethodBurstNotificationEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnBurstNotification(args);
            }
        }

        public void OnDataReceivedHandshake(MethodDataReceivedHandshakeEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnDataReceivedHandshake(args);
            }
        }

        public void OnRunStarted(MethodRunStartedEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnRunStarted(args);
            }
        }

        public void OnRunReady(MethodRunReadyEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnRunReady(args);
            }
        }

        public void OnCycleStarted(MethodCycleStartedEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnCycleStarted(args);
            }
        }

        public void OnCycleReady(MethodCycleReadyEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnCycleReady(args);
            }
        }


        //
        // Received measurements
        //
        public void OnCurveStarted(MethodCurveStartedEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnCurveStarted(args);
            }
        }

        /// <summary>
        /// Like every method here, this returns only after all handlers have processed the call, so
        /// the caller cannot send the next chunk until then.
        /// </summary>
        public void OnCurveDataAppend(MethodCurveDataAddedEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnCurveDataAppend(args);
            }
        }

        public void OnCurveReady(MethodCurveReadyEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnCurveReady(args);
            }
        }

        public void OnInjectionDataReady(MethodInjectionDataEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnInjectionDataReady(args);
            }
        }

        public void OnInjectionDataAdded(MethodInjectionDataEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnInjectionDataAdded(args);
            }
        }

        public void OnInjectionDataStarted(MethodInjectionDataEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnInjectionDataStarted(args);
            }
        }

        public void OnCycleEventsAdded(MethodCycleEventEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnCycleEventsAdded(args);
            }
        }

        public void OnReportPointAdded(MethodReportPointAddedEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnReportPointAdded(args);
            }
        }

        /// <summary>
        /// The string is passed on unchanged, including null.
        /// </summary>
        public void OnAppendLines(String lines)
        {
            foreach (var callback in _handlers)
            {
                callback.OnAppendLines(lines);
            }
        }

        public void OnMethodNotified(MethodNotifiedEventArgs args)
        {
            foreach (var callback in _handlers)
            {
                callback.OnMethodNotified(args);
            }
        }

        public void OnMethodStatusMessage(MethodStatusMessageEventArgs args)
        {
            foreach (IMethodRunCallback callback in _handlers)
            {
                callback.OnMethodStatusMessage(args);
            }
        }

        public void OnToolReportUpdated(ToolReportUpdatedEventArgs args)
        {
            foreach (IMethodRunCallback callback in _handlers)
            {
                callback.OnToolReportUpdated(args);
            }
        }
     
        /// <summary>
        /// The flag is forwarded as received, so every handler sees each true and false change in
        /// the same order.
        /// </summary>
        public void WaitingForStableTemperature(Boolean isWaiting)
        {
            foreach (var callback in _handlers)
            {
                callback.WaitingForStableTemperature(isWaiting);
            }
        }   
    }
}
