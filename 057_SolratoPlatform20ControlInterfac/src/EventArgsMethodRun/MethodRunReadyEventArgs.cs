using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    /// <summary>
    /// Custom event arguments class for run ready event for instruments
    /// </summary>
    public class MethodRunReadyEventArgs : EventArgs
    {
        /// <summary>
        /// The request ID is set for each request sent to the instrument. If the instrument response includes this request ID the event
        /// can be linked to an action started on the instrument. Only in this case it makes sense to consider the exit code in the event.
        /// </summary>
        public Guid RequestId { get; private set; }

        /// <summary>
        /// The run that is ready
        /// </summary>
        public Run Run { get; private set; }

        /// <summary>
        /// Contains a reason (explanation) if a run has not been successful. Only set if the request ID is set.
        /// </summary>
        public IInstrumentExitCode ExitCode { get; private set; }

        /// <summary>
        /// Event argument for running run is ready
        /// </summary>
        /// <param name="run">The run that is ready</param>
        /// <param name="exitCode">Contains a reason (explanation) if a run has not been successful</param>
        /// <param name="requestId">Can be used to see if the event is related to an action requested by software on the instrument</param>
        public MethodRunReadyEventArgs(Run run, IInstrumentExitCode exitCode, Guid requestId)
        {
            // All three values are stored without checks. The exit code is only meaningful when
            // the request ID links this event to a request sent from the client.
            Run = run;
            ExitCode = exitCode;
            RequestId = requestId;
        }
    }
}
