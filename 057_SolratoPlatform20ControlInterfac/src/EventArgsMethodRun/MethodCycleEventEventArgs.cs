/*
 * Event args carrying a cycle and its list of cycle events. The list is stored by reference, not
 * copied, so changes made by the sender or a handler are seen by both.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;
    using System.Collections.Generic;
    using DAL.Entity.Models;

    public class MethodCycleEventEventArgs : EventArgs
    {
        public MethodCycleEventEventArgs(Cycle cycle, List<CycleEvent> cycleEvents)
        {
            Cycle = cycle;
            CycleEvents = cycleEvents;
        }

        public Cycle Cycle { get; private set; }
        public List<CycleEvent> CycleEvents { get; private set; }
    }
}
