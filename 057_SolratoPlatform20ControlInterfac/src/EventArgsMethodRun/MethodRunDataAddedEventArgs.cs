namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;
    using DAL.Entity.Models;

    /// <summary>
    /// Event args for notification of run data added during method execution
    /// </summary>
    public class MethodRunDataAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the MethodRunDataAddedEventArgs class
        /// </summary>
        /// <param name="run">The run containing this data</param>
        /// <param name="runMetadata">Temperature and Pressure data added to the run</param>
        public MethodRunDataAddedEventArgs(Run run, RunMetaData runMetadata)
        {
            // Metadata is stored by reference.
            Run = run;
            RunMetadata = runMetadata;
        }
        
        public Run Run { get; private set; }
        
        public RunMetaData RunMetadata { get; private set; }
    }
}
