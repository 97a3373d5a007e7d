/*
 * Receives method run events from the control software and passes a few of them to the maintenance
 * client. The run start is sent with a fixed duration, the run end with its pass, abort and exit
 * code state, and tool report updates as a converted report. It also owns the report session of
 * one run: EarlyFailCleanup ends it when queueing fails, and OnRunReady ends it when the run
 * completes. Every relay is skipped once the shared cancellation token is cancelled.
 */
using System;
using System.Threading;
using Solrato.API.Griffin.Contracts;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.GriffinServices
{
    internal class RunSessionProxy : IMethodRunCallback
    {
        private readonly IMaintenanceCallback _relayToCallback;
        private readonly string _sessionName;
        private readonly IReportDefinitionFileManager _reportSessionManager;
        /// <summary>
        /// This is the token of the MaintenanceService that created this proxy, so a Disconnect
        /// there stops relays from this proxy.
        /// </summary>
        private readonly CancellationToken _cancellationToken;

        public RunSessionProxy(IMaintenanceCallback relayToCallback, string sessionName,
            IReportDefinitionFileManager reportSessionManager, CancellationToken cancellationToken)
        {
            _relayToCallback = relayToCallback;
            _sessionName = sessionName;
            _reportSessionManager = reportSessionManager;
            _cancellationToken = cancellationToken;
        }

        /// <summary>
        /// Called by MaintenanceService when the queue rejects the run or an exception occurs, so
        /// the session is removed even though OnRunReady will not end it.
        /// </summary>
        public void EarlyFailCleanup()
        {
            _reportSessionManager.EndReportSession(_sessionName);
        }

        // Method Run callbacks

        // ReSharper disable once RedundantEmptyObjectOrCollectionInitializer
        // ReSharper disable once UnusedParameter.Global
        public void OnDataReceivedHandshake(MethodDataReceivedHandshakeEventArgs args)
        {
        }

        public void OnRunStarted(MethodRunStartedEventArgs args)
        {
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // The start notice always carries a fixed 30-minute duration, built as 0 days, 0
            // hours, 30 minutes and 0 seconds.
            _relayToCallback.MethodStarted(new TimeSpan(0, 0, 30, 0));
        }

        public void OnRunReady(MethodRunReadyEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // When cancelled, this returns before both the relay and EndReportSession.
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Passed and aborted come from separate exit code flags, and the exit code text is its
            // ToString value.
            var passed = !args.ExitCode.IsError;
            var aborted = args.ExitCode.IsAborted;
            var exitCode = args.ExitCode.ToString();

            _relayToCallback.MethodReady(passed, aborted, exitCode);

            // The session is ended only after the client has been told the run is ready.
            _reportSessionManager.EndReportSession(_sessionName);
        }


        // ReSharper disable once RedundantEmptyObjectOrCollectionInitializer
        // ReSharper disable once UnusedParameter.Global
        public void OnBurstNotification(MethodBurstNotificationEventArgs args)
        {
        }

        /// <summary>
        /// Cycle, curve, injection, event, report point, line, notification and status events are
        /// accepted and ignored.
        /// </summary>
        public void OnCycleStarted(MethodCycleStartedEventArgs args)
        {
        }

        public void OnCycleReady(MethodCycleReadyEventArgs args)
        {
        }

        public void OnCurveStarted(MethodCurveStartedEventArgs args)
        {
        }

        public void OnCurveDataAppend(MethodCurveDataAddedEventArgs args)
        {
        }

        public void OnCurveReady(MethodCurveReadyEventArgs args)
        {
        }

        public void OnInjectionDataReady(MethodInjectionDataEventArgs args)
        {
        }

        public void OnInjectionDataAdded(MethodInjectionDataEventArgs args)
        {
        }

        public void OnInjectionDataStarted(MethodInjectionDataEventArgs args)
        {
        }

        public void OnCycleEventsAdded(MethodCycleEventEventArgs args)
        {
        }

        public void OnReportPointAdded(MethodReportPointAddedEventArgs args)
        {
        }

        public void OnAppendLines(string lines)
        {
        }

        public void OnMethodNotified(MethodNotifiedEventArgs args)
        {
        }

        public void OnMethodStatusMessage(MethodStatusMessageEventArgs args)
        {
        }

        public void OnToolReportUpdated(ToolReportUpdatedEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // The RTF report and its pages are passed on unchanged, and only the report data tree
            // is converted.
            _relayToCallback.ToolReportUpdated(new ToolReport(args.RtfReport, args.RtfPages,
                ReportConverter.ConvertReportFolder(args.ReportData)));
        }


        // ReSharper disable once RedundantEmptyObjectOrCollectionInitializer
        // ReSharper disable once UnusedParameter.Global
        public void WaitingForStableTemperature(bool isWaiting)
        {
        }

    }
}
