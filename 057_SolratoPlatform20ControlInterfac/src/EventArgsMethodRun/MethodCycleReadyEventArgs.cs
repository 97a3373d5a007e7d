namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;
    using DAL.Entity.Models;

    /// <summary>
    /// Event args for a method cycle ready event 
    /// (When a cycle is ready after method stop)
    /// </summary>
    public class MethodCycleReadyEventArgs : EventArgs
    {
        /// <summary>
        /// Raised when a cycle is ready after the method stops.
        /// </summary>
        public MethodCycleReadyEventArgs(string actionName, Run run, Cycle cycle)
        {
            ActionName = actionName;
            Run = run;
            Cycle = cycle;
        }

        /// <summary>
        /// Gets the action used
        /// </summary>
        public string ActionName { get; }

        /// <summary>
        /// Gets the run
        /// </summary>
        public Run Run { get; }

        /// <summary>
        /// Gets the cycle
        /// </summary>
        public Cycle Cycle { get; }
    }
}
