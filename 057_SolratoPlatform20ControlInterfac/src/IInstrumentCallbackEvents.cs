/*
 * Declares the notifications raised while a method runs: run start and ready, cycles, curves,
 * injection data, report points, cycle events, status messages and tool reports, plus burst
 * notifications and a data-received handshake. Each event has its own EventArgs type except the
 * three injection events, which share MethodInjectionDataEventArgs, so handlers tell start, add
 * and ready apart only by which event fired. MethodCurveDataAppend carries
 * MethodCurveDataAddedEventArgs despite its different name.
 */
using System;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;

namespace Solrato.Platform20.Control.Interfaces
{
    public interface IInstrumentCallbackEvents
    {
        event EventHandler<MethodBurstNotificationEventArgs> MethodBurstNotification;
        event EventHandler<MethodDataReceivedHandshakeEventArgs> MethodDataReceivedHandshake;
        event EventHandler<MethodRunStartedEventArgs> MethodRunStarted;
        event EventHandler<MethodRunReadyEventArgs> MethodRunReady;
        event EventHandler<MethodCycleStartedEventArgs> MethodCycleStarted;
        event EventHandler<MethodCycleReadyEventArgs> MethodCycleReady;
        event EventHandler<MethodCurveStartedEventArgs> MethodCurveStarted;
        event EventHandler<MethodCurveDataAddedEventArgs> MethodCurveDataAppend;
        event EventHandler<MethodCurveReadyEventArgs> MethodCurveReady;
        event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataStarted;
        event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataAdded;
        event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataReady;
        event EventHandler<MethodReportPointAddedEventArgs> MethodReportPointAdded;
        event EventHandler<MethodCycleEventEventArgs> MethodCycleEventsAdded;
        event EventHandler<MethodNotifiedEventArgs> MethodNotified;
        event EventHandler<MethodStatusMessageEventArgs> MethodStatusMessage;
        event EventHandler<ToolReportUpdatedEventArgs> ToolReportUpdated;
    }
}
