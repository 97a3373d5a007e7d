namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Threading;

    using Solrato.Platform20.Control.MethodRun.EventArgs;
    using Solrato.Platform20.Control.MethodRun.Exceptions;
    using Solrato.Platform20.Control.MethodRun.SignalProcessing;

    /// <summary>
    /// This class is responsible for processing responses from the instrument stemming for a calculation method (a run method).
    /// </summary>
    /// <remarks>
    /// <para>The class distinguishes between two categories of data: sensorgram data, and program control data.</para>
    /// <para>Sensorgram data are numbers that follows a action command on the line, i.e data to an action command.
    /// Examples of sensorgram data include binding response, step time, cursor values etc.</para>
    /// <para>The sensorgram part of this class is passive. Activities on commands are defined by the calculation method
    /// itself. The sensorgram data it receives merely contains the result of command execution and inform about e.g.
    /// the actual binding response of an action command.</para>
    /// <para>Program control data are passed on to the current cycle. Data that the cycle doesn't handle,
    /// such as sync, status and notify messages, are handled by this class.
    /// </para>
    /// </remarks>
    internal class MethodDataProcessor : IDisposable
    {
        /// <summary>
        /// The current number of active cycles.
        /// </summary>
        private int _currentNumberOfCycles;

        /// <summary>
        /// Reference to the mdl method.
        /// </summary>
        private readonly MdlMethod _mdlMethod;

        /// <summary>
        /// Gets the current cycle.
        /// </summary>
        /// <value>The current cycle.</value>
        public CycleProcessor CurrentCycle { get; private set; }

        /// <summary>
        /// Gets the run manager.
        /// </summary>
        /// <value>The container of this data processor.</value>
        public MethodRunManager RunManager { get; private set; }

        /// <summary>
        /// Gets or sets the reportpoint wait object and set ready if the number of points is 0
        /// </summary>
        /// <value>The counter of pending reportpoints.</value>
        public ZeroTriggeredCounterEvent RPointsReadyEvent { get; private set; } = new ZeroTriggeredCounterEvent(0, 0);

        /// <summary>
        /// Gets or sets the reportpoint added from callbacks and set ready if the number of points is 0
        /// This is for interactive MdlScript only: Run commands can use the waiter in RPointsReadyEvent
        /// </summary>
        /// <value>The counter of pending reportpoints.</value>
        public ZeroTriggeredCounterEvent RPointsFromCallbackEvent { get; private set; } = new ZeroTriggeredCounterEvent(0, 0);

        /// <summary>
        /// Gets or sets the total number of Rpoints (pending and added from callbacks) and set ready if the number of Pending callbacks is 0
        /// This is for interactive MdlScript only: Run commands can use the waiter in RPointsReadyEvent
        /// </summary>
        /// <value>The total counter.</value>
        public ZeroTriggeredCounterEvent RPointsCurrentlyPendingEvent { get; private set; } = new ZeroTriggeredCounterEvent(0, 0);

        /// <summary>
        /// Gets the pending reportpoint counter source.
        /// </summary>
        /// <remarks>Used by <see cref="CycleProcessor"/>.</remarks>
        private readonly RPointWaiter _pendingReportPointWaiterSource;

        /// <summary>
        /// Set when the instrument answers a sync request
        /// </summary>
        private ManualResetEvent _syncWithInstrumentEvent = new ManualResetEvent(false); // SyncWithInstrument command

        /// <summary>
        /// Gets the data processor that handles dip commands
        /// </summary>
        /// <value>The dip data processor.</value>
        private readonly ReadDipDataProcessor _dipDataProcessor;

        /// <summary>
        /// Gets current sensorgram filter
        /// </summary>
        /// <value>The current sensorgram filter.</value>
        public ISensorgramFilterForRun SensorgramFilterForRun
        {
            get
            {
                // Reading before InitializeBeforeRun, or after Dispose sets the value to null,
                // throws instead of returning null.
                if (_sensorgramFilterForRun == null)
                {
                    throw new RuntimeException("MethodDataProcessor.SensorgramFilterForRun has not been initialized");
                }

                return _sensorgramFilterForRun;
            }

            set
            {
                _sensorgramFilterForRun = value;
            }
        }

        /// <summary>
        /// Gets or sets the sensorgram time aligner
        /// </summary>
        /// <value>The sensorgram time aligner.</value>
        public SensorgramTimeAlignerForRun SensorgramTimeAlignerForRun { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodDataProcessor"/> class.
        /// </summary>
        /// <param name="runManager">The run manager.</param>
        /// <param name="mdlMethod">The mdl method.</param>
        public MethodDataProcessor(MethodRunManager runManager, MdlMethod mdlMethod)
        {
            RunManager = runManager;
            _mdlMethod = mdlMethod;
            ActiveCallBacks = new ConcurrentDictionary<int, CallbackProxy>();
            StringTable = new InstrumentStringTable();
            _dipDataProcessor = new ReadDipDataProcessor(StringTable);

            // All three counters are shared with the waiter, so report points created through it
            // update the events that run commands wait on.
            _pendingReportPointWaiterSource = new RPointWaiter(RPointsReadyEvent, RPointsFromCallbackEvent, RPointsCurrentlyPendingEvent);
        }

        /// <summary>
        /// Gets the active callbacks. The key is the expression ID.
        /// </summary>
        /// <value>The active callbacks.</value>
        public ConcurrentDictionary<int, CallbackProxy> ActiveCallBacks { get; private set; }

        /// <summary>
        /// Gets the string table
        /// </summary>
        /// <value>The string table.</value>
        public InstrumentStringTable StringTable { get; private set; }

        /// <summary>
        /// Initialize all fields before the run
        /// </summary>
        internal void InitializeBeforeRun()
        {
            SensorgramFilterForRun = RunManager.CommandManager.SensorgramFilter.CreateSensorgramFilterForRun();
            SensorgramTimeAlignerForRun = RunManager.CommandManager.SensorgramTimeAligner.CreateSensorgramTimeAlignerForRun();
            SensorgramDespikerForRun = RunManager.CommandManager.SensorgramDespiker.CreateSensorgramDespikerForRun();
        }

        /// <summary>
        /// Adds a new cycle.
        /// </summary>
        /// <param name="context">The run context.</param>
        /// <returns>The newly added cycle.</returns>
        public CycleProcessor AddNewCycle(RunContext context)
        {
            // Starting a new cycle finishes the previous one first, so only one cycle is ever
            // current.
            if (CurrentCycle != null)
            {
                FinishCycle();
            }

            // The string table is cleared per cycle. This means status and notify ids only resolve
            // against strings sent during the current cycle.
            _currentNumberOfCycles++;
            StringTable.Clear();

            CurrentCycle = new CycleProcessor(this, _mdlMethod, context, _currentNumberOfCycles);
            return CurrentCycle;
        }

        /// <summary>
        /// Finishes the cycle.
        /// </summary>
        public void FinishCycle()
        {
            // CurrentCycle is cleared before Finish runs, so data arriving during Finish is no
            // longer routed to the cycle being finished.
            CycleProcessor cycleContainer = CurrentCycle;
            CurrentCycle = null;

            if (cycleContainer == null)
            {
                return;
            }

            cycleContainer.Finish();
        }

        /// <summary>
        /// Finishes the run.
        /// </summary>
        /// <param name="context">The run context.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void FinishRun(RunContext context)
        {
            try
            {
                // This waits up to 15 s for outstanding instrument data. A timeout or any other
                // failure goes to the run manager and is not thrown to the caller.
                context.WaitForAllPendingInstrumentDataOrFail(15 * 1000, MethodRunExitCode.TimeoutWaitingForRunFinish);
            }
            catch (Exception ex)
            {
                OnUnhandledException(ex);
            }
        }

        /// <summary>
        /// Handles unhandled exceptions by passing them to the run manager.
        /// </summary>
        /// <param name="theException">The exception that occurred.</param>
        internal void OnUnhandledException(Exception theException)
        {
            RunManager.OnUnhandledException(theException);
        }

        /// <summary>
        /// Adds the pending report point required to calculate a report point.
        /// </summary>
        /// <param name="pendingReportPoint">The pending report point.</param>
        internal void AddPendingReportPoint(PendingReportPoint pendingReportPoint)
        {
            // The cycle is copied to a local once, so a concurrent FinishCycle cannot set it to
            // null between the check and the use.
            CycleProcessor cycle = CurrentCycle;
            if (cycle == null)
            {
                throw new RuntimeException("No possible to add pending report points before starting cycle data processor.");
            }

            // The flag is reset and a fresh counter reference is attached, so a reused or cloned
            // point is counted as pending again.
            pendingReportPoint.IsAddedToCurve = false;
            pendingReportPoint.PendingRPointCounter = _pendingReportPointWaiterSource.CreateReferenceForRPoint(pendingReportPoint);
            cycle.AddPendingReportPoint(pendingReportPoint);
        }

        internal bool TryAddAProgControlData(string data)
        {
            CycleProcessor cycleProcessor = CurrentCycle;
            bool result = false;
            if (cycleProcessor != null)
            {
                result = cycleProcessor.TryAddAProgControlData(data);
            }

            // The current cycle gets the first chance at the data. Only data it rejects, or all
            // data when no cycle exists, falls through to sync, status and notify handling.
            if (!result)
            {
                if (data.StartsWith("Sync>", StringComparison.OrdinalIgnoreCase))
                {
                    _syncWithInstrumentEvent.Set();
                    return true;
                }
                else if (data.StartsWith("STATUSMSG", StringComparison.OrdinalIgnoreCase) || data.StartsWith("NOTIFY", StringComparison.OrdinalIgnoreCase))
                {
                    // A status or notify line must be exactly a keyword and an integer string
                    // table id separated by whitespace. Anything else throws.
                    string[] parts = data.Split(Common.WhiteSpaceArray);
                    if (parts.Length != 2)
                    {
                        throw new RuntimeException("Invalid InjectionData format: " + data);
                    }

                    if (!int.TryParse(parts[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int stringId))
                    {
                        throw new RuntimeException("Invalid string table id: " + data);
                    }

                    string textMessage = StringTable.GetString(stringId);
                    // The prefix check above also matches longer keywords such as "NOTIFYX". These
                    // fall through to the else branch and return false.
                    if (parts[0].Equals("STATUSMSG", StringComparison.OrdinalIgnoreCase))
                    {
                        RunManager.OnStatusMessage(textMessage);
                    }
                    else if (parts[0].Equals("NOTIFY", StringComparison.OrdinalIgnoreCase))
                    {
                        RunManager.OnNotified(textMessage);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds dip relates data.
        /// </summary>
        /// <param name="text">The text.</param>
        public void AddDipRelatedData(string text)
        {
            // The cycle number tags the dip data. The event is raised only once the processor
            // reports a complete reading, that is, a non-null result.
            DipReadyEventArgs readDipData = _dipDataProcessor.AddDipData(_currentNumberOfCycles, text);
            if (readDipData != null)
            {
                RunManager.OnDipReady(readDipData);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Destructor
        /// </summary>
        ~MethodDataProcessor()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets current sensorgram filter
        /// </summary>
        /// <value>The current sensorgram filter.</value>
        private ISensorgramFilterForRun _sensorgramFilterForRun;

        /// <summary>
        /// Gets or sets the sensorgram despiker for run.
        /// </summary>
        /// <value>The sensorgram despiker for run.</value>
        public SensorgramDespikerForRun SensorgramDespikerForRun { get; private set; }

        /// <summary>
        /// Disposes all resources used by this <see cref="MethodDataProcessor"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes all resources used by this <see cref="MethodDataProcessor"/>.
        /// </summary>
        /// <param name="disposing">
        /// If true, this method should release both managed and unmanaged resources.
        /// Otherwise only unmanaged resources should be released.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<RPointsReadyEvent>k__BackingField")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<RPointsFromCallbackEvent>k__BackingField")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<RPointsCurrentlyPendingEvent>k__BackingField")]
        protected virtual void Dispose(bool disposing)
        {
            // Dispose can be called more than once. Only the first call releases anything.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Release managed resources
                SensorgramFilterForRun = null;
                SensorgramTimeAlignerForRun = null;

                if (_syncWithInstrumentEvent != null)
                {
                    _syncWithInstrumentEvent.Dispose();
                    _syncWithInstrumentEvent = null;
                }

                if (RPointsReadyEvent != null)
                {
                    RPointsReadyEvent.Dispose();
                    RPointsReadyEvent = null;
                }

                if (RPointsFromCallbackEvent != null)
                {
                    RPointsFromCallbackEvent.Dispose();
                    RPointsFromCallbackEvent = null;
                }

                if (RPointsCurrentlyPendingEvent != null)
                {
                    RPointsCurrentlyPendingEvent.Dispose();
                    RPointsCurrentlyPendingEvent = null;
                }
            }

            // Note disposing has been done.
            _disposed = true;
        }

        /// <summary>
        /// Whether this instance has been disposed.
        /// </summary>
        private bool _disposed;

        #endregion
    }
}
