using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    /// <summary>
    /// Custom event arguments class for failed method runs
    /// </summary>
    public class MethodRunFailedToSaveToDatabaseEventArgs : EventArgs
    {
        /// <summary>
        /// The run that has failed to save
        /// </summary>
        public Run Run { get; private set; }

        /// <summary>
        /// Event argument for failed run to save to database
        /// </summary>
        /// <param name="run">The run that has failed to save</param>
        public MethodRunFailedToSaveToDatabaseEventArgs(Run run)
        {
            // The run is stored as given; no null check is made, so a handler must not assume a
            // run is present.
            Run = run;
        }
    }
}
