using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Control.InstrumentManagement.Interfaces
{
	/// <summary>
	/// Interface for running instrument methods.
	/// </summary>
	public interface IInstrumentMethodActivity : IInstrumentActivityInternals
	{
		/// <summary>
		/// Event raised when method passes on a burst to control.
		/// </summary>
		event EventHandler<MethodBurstNotificationEventArgs> MethodBurstNotification;

		/// <summary>
		/// Event raised when burst processing has completed and new data might be requested.
		/// </summary>
		event EventHandler<MethodDataReceivedHandshakeEventArgs> MethodDataReceivedHandshake;

		/// <summary>
		/// Event raised when run has started.
		/// </summary>
		event EventHandler<MethodRunStartedEventArgs> MethodRunStarted;

		/// <summary>
		/// Event raised when method run has been processed and saved.
		/// </summary>
		event EventHandler<MethodRunReadyEventArgs> MethodRunReady;

		/// <summary>
		/// Event raised when run data could not be saved to the database.
		/// </summary>
		event EventHandler<MethodRunFailedToSaveToDatabaseEventArgs> MethodRunFailedToSaveToDatabase;

		/// <summary>
		/// Event raised when cycle (set of cycleSteps) has started.
		/// </summary>
		event EventHandler<MethodCycleStartedEventArgs> MethodCycleStarted;

		/// <summary>
		/// Event raised when cycle (set of cycleSteps) has ended.
		/// </summary>
		event EventHandler<MethodCycleReadyEventArgs> MethodCycleReady;

		/// <summary>
		/// Event raised when curve (during cycle) has started.
		/// </summary>
		event EventHandler<MethodCurveStartedEventArgs> MethodCurveStarted;

		/// <summary>
		/// Event raised when curve data has been added to current curve.
		/// </summary>
		event EventHandler<MethodCurveDataAddedEventArgs> MethodCurveDataAdded;

		/// <summary>
		/// Event raised when curve has ended.
		/// </summary>
		event EventHandler<MethodCurveReadyEventArgs> MethodCurveReady;

		/// <summary>
		/// Event raised when report point has been added to current method run.
		/// </summary>
		event EventHandler<MethodReportPointAddedEventArgs> MethodReportPointAdded;

		/// <summary>
		/// Event raised when event has occurred and been added to method run data.
		/// </summary>
		event EventHandler<MethodCycleEventEventArgs> MethodCycleEventsAdded;

		/// <summary>
		/// Event raised when injection data has started.
		/// </summary>
		event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataStarted;

		/// <summary>
		/// Event raised when injection data has been added to current injection.
		/// </summary>
		event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataAdded;

		/// <summary>
		/// Event raised when injection data is ready.
		/// </summary>
		event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataReady;

		/// <summary>
		/// Event raised when run has been notified by method that a notification should be shown
		/// and aborted or continued by user.
		/// </summary>
		event EventHandler<MethodNotifiedEventArgs> MethodNotified;

		/// <summary>
		/// Event raised when statusmessage is posted by method.
		/// </summary>
		event EventHandler<MethodStatusMessageEventArgs> MethodStatusMessage;

		/// <summary>
		/// Event raised by the method callback commands CreateReport and MakeReport to indicate
		/// that report preview UI should be shown.
		/// </summary>
		event EventHandler<ToolReportUpdatedEventArgs> ToolReportUpdated;

		/// <summary>
		/// Event raised when callback attempts to display modal dialog from within a different thread.
		/// </summary>
		event EventHandler<Solrato.Platform20.Control.Interfaces.EventArgsInstrument.UnhandledExceptionEventArgs> UnhandledException;

		/// <summary>
		/// Gets the run that is being executed.
		/// </summary>
		Run Run { get; }
	}
}
