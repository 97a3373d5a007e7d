namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;
    using DAL.Entity.Models;

    /// <summary>
    /// Event args for a method cycle started event
    /// </summary>
    public class MethodCycleStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Raised when a cycle starts.
        /// </summary>
        public MethodCycleStartedEventArgs(string actionName, Run run, Cycle cycle)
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
