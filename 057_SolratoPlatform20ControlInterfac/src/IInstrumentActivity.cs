/*
 * Describes one disposable piece of instrument work: its lifecycle events (started, update during
 * run, ready) and EstimatedRuntimeChanged, its identity, state, error details and stop controls.
 * IInstrumentActivityError gives the code, library, command and description of a failure.
 */
using System;

namespace Solrato.Platform20.Control.Interfaces
{
	public interface IInstrumentActivity : IDisposable
	{
        event System.EventHandler EstimatedRuntimeChanged;

        event System.EventHandler<EventArgsInstrumentActivity.InstrumentActivityStartedEventArgs> InstrumentActivityStarted;
        event System.EventHandler<EventArgsInstrumentActivity.InstrumentActivityUpdateDuringRunEventArgs> InstrumentActivityUpdate;
        event System.EventHandler<EventArgsInstrumentActivity.InstrumentActivityReadyEventArgs> InstrumentActivityReady;

        InstrumentActivityType ActivityType { get; }

        /// <summary>
        /// RequestId is the only settable member, so the id can be assigned after the activity is
        /// created.
        /// </summary>
        System.Guid RequestId { get; set; }

        string Name { get; }
        
        string DisplayName { get; }

        string Information { get; }

        System.Guid ExternalId { get; }

        InstrumentActivityState State { get; }
        string StateMessage { get; }

        /// <summary>
        /// The attribute only silences naming rule CA1716 for the member named Error.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Error")]
        IInstrumentActivityError Error { get; }
        System.Exception Exception { get; }

        bool IsAbortable { get; }

        System.TimeSpan EstimatedRuntime { get; }

        /// <summary>
        /// CanStop and IsAbortable are separate checks from Stop itself.
        /// </summary>
        bool CanStop();
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
        void Stop();
    }

    public interface IInstrumentActivityError
    {
        bool IsError { get; }

        string ErrorCode {get;}
        string LibraryName {get;}
        string CommandName {get;}                    
        string ErrorDescription {get;}            

        string CreateErrorMessage();
    }
}
