using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    /// <summary>
    /// Custom event arguments class for status message event for method runs.
    /// </summary>
    /// <remarks>
    /// This event will be reused for results runs.
    /// </remarks>
    public class MethodStatusMessageEventArgs : EventArgs
    {
        /// <summary>
        /// The run that generated the status message event
        /// </summary>
        public Run Run { get; private set; }

        /// <summary>
        /// A status message to be displayed
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Event argument for a method run status message
        /// </summary>
        /// <param name="run">The run that is running</param>
        /// <param name="message">A status message to be displayed</param>
        public MethodStatusMessageEventArgs(Run run, string message)
        {
            // The message is stored as given and may be null or empty; handlers that display it
            // should allow for that.
            Message = message;
            Run = run;
        }
    }
}
