/*
 * Event args for a curve that is ready, holding the run, cycle and curve it belongs to; all three
 * are set in the constructor and have only private setters.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;
    using DAL.Entity.Models;

    public class MethodCurveReadyEventArgs : EventArgs
    {
        public MethodCurveReadyEventArgs(Run run, Cycle cycle, Curve curve)
        {
            Run = run;
            Cycle = cycle;
            Curve = curve;
        }

        public Run Run { get; private set; }
        public Cycle Cycle { get; private set; }
        public Curve Curve { get; private set; }
    }
}
