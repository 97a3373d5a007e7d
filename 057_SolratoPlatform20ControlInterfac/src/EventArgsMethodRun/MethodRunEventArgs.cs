using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;

/// <summary>
/// Custom event arguments class for method run changed event for instruments
/// </summary>
public class MethodRunEventArgs : EventArgs
{
    /// <summary>
    /// Event argument for a changed method run
    /// </summary>
    /// <param name="activity">The instrument activity the method run is attached to</param>
    /// <param name="run">Reference to the run that has a new state</param>
    /// <param name="requestId">The clientside request ID to distinguish mutliple triggers</param>
    public MethodRunEventArgs(IInstrumentActivity activity, Run run, Guid requestId)
    {
        // The activity, run and request ID are stored as given, with no null checks, so a handler
        // can see null for any of the reference values.
        Activity = activity;
        Run = run;
        RequestId = requestId;
    }

    /// <summary>
    /// The instrument activity the method run is attached to
    /// </summary>
    public IInstrumentActivity Activity { get; private set; }

    /// <summary>
    /// The run that has changed
    /// </summary>
    public Run Run { get; private set; }

    /// <summary>
    /// This ID distinguishes multiple triggers when the request to the instrument has been created on the client.
    /// </summary>
    public Guid RequestId { get; private set; }
}
