/*
 * Bundles what a run needs about one method: the method model, the trace-item collections for the
 * main method and for cycles, and whether any injection can be stopped. The model and the flag are
 * fixed after construction. Both trace collections have internal setters, so code in this assembly
 * can replace them later.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MethodRun;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public class InstrumentMethod : IInstrumentMethod
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal InstrumentMethod(MdlMethod mdlMethod, NotificationCollection<MethodRunTraceItem> mainMethodTraceItems, NotificationCollection<MethodRunTraceItem> cycleMethodTraceItems, bool hasStoppableInjections)
        {
            MdlMethod = mdlMethod;
            MainMethodTraceItems = mainMethodTraceItems;
            CycleMethodTraceItems = cycleMethodTraceItems;
            HasStoppableInjections = hasStoppableInjections;
        }

        public MdlMethod MdlMethod { get; private set; }

        public NotificationCollection<MethodRunTraceItem> MainMethodTraceItems { get; internal set; }

        public NotificationCollection<MethodRunTraceItem> CycleMethodTraceItems { get; internal set; }

        public bool HasStoppableInjections { get; }
    }        
}
