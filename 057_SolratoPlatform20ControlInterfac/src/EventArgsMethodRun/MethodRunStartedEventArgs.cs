using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;

/// <summary>
/// Custom event arguments class for run started event for instruments
/// </summary>
public class MethodRunStartedEventArgs : System.EventArgs
{
    /// <summary>
    /// Event argument for a running run and all its attached entities
    /// </summary>
    /// <param name="activity">The instrument activity the method run is attached to</param>
    /// <param name="run">Reference to the run that has a new state</param>
    /// <param name="isResultDataGenerated">Flag that indicates if there is a result file for the currently running run avaiable.</param>
    /// <param name="mainMethodTraceItems">History of event trace (collect data) changes in current method</param>
    /// <param name="cycleMethodTraceItems">History of event trace (collect data) changes in current cycle file</param>
    /// <param name="method">The current method run</param>
    /// <param name="hasStoppableInjections">Flag if the running method has stoppable injections</param>
    /// <param name="numberOfCycles">The calculated method cycles</param>
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
    public MethodRunStartedEventArgs(IInstrumentActivity activity, Run run, bool isResultDataGenerated, NotificationCollection<MethodRunTraceItem> mainMethodTraceItems, NotificationCollection<MethodRunTraceItem> cycleMethodTraceItems, MdlMethod method, bool hasStoppableInjections, int numberOfCycles = -1)
    {
        // The trace collections are stored by reference, not copied, so later changes to them show
        // through this event argument.
        Activity = activity;
        Run = run;
        IsResultDataGenerated = isResultDataGenerated;
        MainMethodTraceItems = mainMethodTraceItems;
        CycleMethodTraceItems = cycleMethodTraceItems;
        Method = method;
        // A negative cycle count, including the default -1, means "not supplied" and falls back to
        // the method's own count. This dereferences method, so a null method with no explicit
        // count throws. Zero counts as supplied and is kept.
        NumberOfCycles = numberOfCycles < 0 ? method.NumberOfCycles : numberOfCycles;
        HasStoppableInjections = hasStoppableInjections;
    }

    /// <summary>
    /// The instrument activity the method run is attached to
    /// </summary>
    public IInstrumentActivity Activity { get; private set; }

    /// <summary>
    /// The run that has started
    /// </summary>
    public Run Run { get; private set; }

    /// <summary>
    /// Flag that indicates if there is a result file for the currently running run avaiable.
    /// </summary>
    public bool IsResultDataGenerated { get; private set; }

    /// <summary>
    /// Flag if the running method has stoppable injections
    /// </summary>
    public bool HasStoppableInjections { get; }

    /// <summary>
    /// List of method event trace changes within a cycle method (collect data items).
    /// </summary>
    public NotificationCollection<MethodRunTraceItem> CycleMethodTraceItems { get; private set; }

    /// <summary>
    /// List of method event trace changes within a main method (collect data items).
    /// </summary>
    public NotificationCollection<MethodRunTraceItem> MainMethodTraceItems { get; private set; }

    /// <summary>
    /// Reference to the method that is running.
    /// </summary>
    public MdlMethod Method { get; private set; }

    /// <summary>
    /// The calculated total number of method cycles
    /// </summary>
    public int NumberOfCycles { get; }
}
