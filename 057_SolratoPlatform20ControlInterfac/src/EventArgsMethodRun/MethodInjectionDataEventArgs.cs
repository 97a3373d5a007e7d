namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DAL.Entity.Models;

    /// <summary>
    /// Event args for injection data reported during method execution
    /// </summary>
    public class MethodInjectionDataEventArgs : EventArgs
    {
        /// <summary>
        /// The optional logInjectionPulse argument defaults to false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public MethodInjectionDataEventArgs(string actionName, Run run, Cycle cycle, Curve curve,
            InjectData injectionData, bool logInjectionPulse = false)
        {
            ActionName = actionName;
            Run = run;
            Cycle = cycle;
            Curve = curve;
            InjectionData = injectionData;
            LogInjectionPulse = logInjectionPulse;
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

        /// <summary>
        /// Gets the curve
        /// </summary>
        public Curve Curve { get; }

        /// <summary>
        /// Gets the injectData
        /// </summary>
        public InjectData InjectionData { get; }

        /// <summary>
        /// Gets the whether or not to log the injection result as an injection pulse (used in binding regeneration)
        /// </summary>
        public bool LogInjectionPulse { get; }
    }
}
