using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.Instrument;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Exceptions;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary> Encapsulates a communication thread for a MethodRunManager.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "code under refactoring")]
    internal class InstrumentCommunicationThread : IDisposable
    {
        /// <summary>Logger.</summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The constructor blocks on this event until the background thread has created and
        /// connected all links.
        /// </summary>
        private ManualResetEvent _startedEvent = new ManualResetEvent(false);
        private readonly List<InstrumentLink> _linkList = new List<InstrumentLink>();
        private ManualResetEvent _initializedEvent = new ManualResetEvent(false);
        private bool _disposed;
        private MethodRunManager _runManager;
        private InstrumentAddress _address;

        /// <summary>
        /// Occurs when all pending events received.
        /// </summary>
        public event EventHandler<WaitForThreadEventArgs> AllPendingEventsReceived;

        /// <summary>Initializes a new instance of the <see cref="InstrumentCommunicationThread"/> class.
        /// </summary>
        /// <param name="theRunManager">The MethodRunManager.</param>
        public InstrumentCommunicationThread(MethodRunManager theRunManager)
        {
            // The constructor does not return until ThreadProcedure has set up the dispatcher and
            // links. Callers can therefore use the link properties and Dispatcher straight away.
            this._logger = LogManager.Instance.GetLogger(this.GetType());
            this._runManager = theRunManager;
            // A background thread does not keep the process alive. Its dispatcher loop ends
            // through InvokeShutdown in Dispose.
            var commThread = new Thread(this.ThreadProcedure)
                             {
                                 IsBackground = true,
                                 Name = "MethodRunInstrumentCommunication"
                             };
            commThread.Start();
            // This wait has no timeout. The started event is set after the lock in ThreadProcedure,
            // or when setup in ThreadProcedure fails.
            this._startedEvent.WaitOne();
        }

        /// <summary>Finalizes an instance of the <see cref="InstrumentCommunicationThread"/> class, which calls dispose.
        /// This will abort instrument commands, and the background thread if it has not already finished, but only if it
        /// was not explicitly disposed.
        /// </summary>
        ~InstrumentCommunicationThread()
        {
            this.Dispose(false);
        }

        /// <summary>Gets a value indicating whether the instance has been disposed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed
        {
            get
            {
                return this._disposed;
            }
        }

        /// <summary>Waits for initialization if it is not yet ready.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if online and initialized; otherwise, <c>false</c>
        /// </returns>
        public bool WaitForInitializationIfNecessary()
        {
            // The worst-case wait is 5 s for the main link to come online plus 35 s for instrument
            // data to be fetched, so about 40 s in total.
            if (!this.InstrumentLink.OnlineWaitHandle.WaitOne(5000))
            {
                return false; // timeout waiting for connect
            }

            // The event is set in FetchInstrumentInformation's finally block, whether the fetch
            // succeeded or failed. It is reset whenever the information link goes offline.
            if (!this._initializedEvent.WaitOne(35000))
            {
                return false; // timeout waiting for initialization
            }

            // Even after initialization, an aborted background exit code reports the instrument as
            // not ready.
            if (this._runManager.BackgroundExitCode.IsAborted)
            {
                return false;
            }

            return true;
        }

        /// <summary>Tries to wait for all pending instrument data.
        /// </summary>
        /// <param name="timeoutTime">The timeout time.</param>
        /// <returns><c>true</c>if all events the instrument thread listening to data of the instrument was handled.</returns>
        internal bool TryWaitForAllPendingInstrumentData(int timeoutTime)
        {
            // The handler receives this handle wrapped in the event args and is expected to set
            // it. The wait then succeeds.
            var handle = new ManualResetEvent(false);
            var eh = this.AllPendingEventsReceived;
            if (eh != null)
            {
                // The handler is queued behind any instrument events already sitting on the
                // communication dispatcher. Its running therefore shows that those earlier events
                // were handled.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, eh, this, new WaitForThreadEventArgs(handle));
                return handle.WaitOne(timeoutTime);
            }

            // Having no subscriber is reported as a timeout, not as a false return.
            throw new TimeoutException("AllPendingEventsReceived event has not been installed");
        }

        /// <summary>Thread procedure.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ThreadProcedure()
        {
            try
            {
                // The lock is held during setup so Abort and StopAnyRunningLinks, which take the
                // same lock, cannot see a partly filled link list.
                lock (this)
                {
                    // Render exceptions in the dispatcher visible end-to-end  
                    this.Dispatcher = Dispatcher.CurrentDispatcher;
                    // Exceptions thrown by handlers on this dispatcher are routed to the run
                    // manager instead of ending the thread.
                    this.Dispatcher.UnhandledException +=
                        this.Dispatcher_UnhandledException;

                    // Only the main InstrumentLink uses the default constructor. All the other
                    // links are created with a true argument.
                    this.InstrumentLink = new InstrumentLink { EnableCaptureOutput = false };
                    this._linkList.Add(this.InstrumentLink);
                    this.SequenceTraceLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this._linkList.Add(this.SequenceTraceLink);
                    this.CurveLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this._linkList.Add(this.CurveLink);

                    // we don't want to see the MethStatus instrument commands sent to the instrument
                    this.StatusLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this.StatusLink.Ready += this._statusLink_Ready;
                    this.StatusLink.Output += this._statusLink_Output;
                    this._linkList.Add(this.StatusLink);

                    // we don't want to see the cycle event instrument commands sent to the instrument
                    this.EventPumpLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this.EventPumpLink.Ready += this._eventPumpLink_Ready;
                    this.EventPumpLink.Output += this._eventPumpLink_Output;
                    this._linkList.Add(this.EventPumpLink);

                    this.AProgControlLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this._linkList.Add(this.AProgControlLink);
                    this.CallBackLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this._linkList.Add(this.CallBackLink);
                    this.DipLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this._linkList.Add(this.DipLink);
                    this.AddedCommandsLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this._linkList.Add(this.AddedCommandsLink);
                    this.SimulatorLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this.SimulatorLink.Ready += this.SimulatorLink_Ready;
                    this._linkList.Add(this.SimulatorLink);
                    this.InformationLink = new InstrumentLink(true) { EnableCaptureOutput = false };
                    this.InformationLink.ConnectionStateChanged += this._informationLink_ConnectionStateChanged;
                    this._linkList.Add(this.InformationLink);

                    // Without an address no link connects. FetchInstrumentInformation then records
                    // MethInitInitFailedNoAddress if the information link ever reports online.
                    this._address = this._runManager.InstrumentAddress;
                    if (this._address != null)
                    {
                        foreach (var l in this._linkList)
                        {
                            l.Connect(this._address);
                        }
                    }
                }

                // This is set outside the lock and only after every link exists and has been asked
                // to connect. Otherwise the blocked constructor is released only if setup throws.
                this._startedEvent.Set();

                // This runs the message loop until the dispatcher is shut down. All link events
                // for this instance are handled on this thread from here on.
                Dispatcher.Run();
            }
            catch (Exception e)
            {
                this._startedEvent?.Set();
                this._runManager.OnUnhandledException(e);
            }
            finally
            {
                // Handlers are unhooked before the links are disposed, so no late link event
                // reaches this instance during teardown.
                this.Dispatcher.UnhandledException -=
                    this.Dispatcher_UnhandledException;

                if (this.StatusLink != null)
                {
                    this.StatusLink.Ready -= this._statusLink_Ready;
                    this.StatusLink.Output -= this._statusLink_Output;
                }

                if (this.EventPumpLink != null)
                {
                    this.EventPumpLink.Ready -= this._eventPumpLink_Ready;
                    this.EventPumpLink.Output -= this._eventPumpLink_Output;
                }

                if (this.SimulatorLink != null)
                {
                    this.SimulatorLink.Ready -= this.SimulatorLink_Ready;
                }

                if (this.InformationLink != null)
                {
                    this.InformationLink.ConnectionStateChanged -= this._informationLink_ConnectionStateChanged;
                }

                this.StopAndDisposeLinks();
                // After the thread ends, handlers that still run use a null-conditional call on
                // _runManager. Other paths would fail if reached.
                this._runManager = null;
            }
        }

        /// <summary>Try to catch a background error received from the instrument, and post it to the
        /// BackgroundExitCode of the MethodRunManager.
        /// </summary>
        /// <param name="statusUpdate">The status update.</param>
        /// <returns><c>true</c> if error was processed.</returns>
        private bool CatchInstrumentBackgroundError(string statusUpdate)
        {
            // Only lines starting with "ExitCode", compared case-insensitively, are treated as
            // background errors. Every other line goes to the status update.
            if (!statusUpdate.StartsWith("ExitCode", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // The line is split at the first '=' only, so an exit code text that contains '='
            // stays whole. A line with no '=' gives one part and is passed through as status.
            var part = statusUpdate.Split(Common.EqualCharacterArray, 2);
            if (part.Length != 2)
            {
                return false;
            }

            ExitCode exitCode;
            if (!ExitCode.TryParse(part[1], out exitCode))
            {
                return false;
            }

            // A parsed exit code that is aborted or not an error is still reported as handled. It
            // is swallowed here and never reaches InstrumentStatus.
            if (exitCode.IsError &&
                !exitCode.IsAborted)
            {
                this._runManager.BackgroundExitCode = exitCode;
            }

            return true;
        }

        /// <summary>Handles the Output event of the _statusLink.
        /// </summary>
        /// <param name="sender">Who triggered this callback.</param>
        /// <param name="e">Event args.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void _statusLink_Output(object sender, OutputEventArgs e)
        {
            try
            {
                // Every status line is logged before it is parsed, including lines that later fail
                // to parse.
                this._logger.Info(string.Format(CultureInfo.InvariantCulture, "StatusLink> {0}", e.Text));

                if (!this.CatchInstrumentBackgroundError(e.Text))
                {
                    this._runManager.InstrumentStatus.OnStatusUpdate(e.Text);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught here so a bad status line cannot stop the dispatcher loop
                // that serves every link.
                this._runManager.OnUnhandledException(ex);
            }
        }

        /// <summary>
        /// Handles the Ready event of the _statusLink.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs" /> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MethStatus")]
        private void _statusLink_Ready(object sender, ReadyEventArgs e)
        {
            // Aborted or lost-connection endings are expected during teardown and are ignored. Any
            // other ending of MethStatus.seq counts as a failure.
            if (e.ExitCode.IsAborted || e.ExitCode.IsConnectionLost)
            {
                // Just cause we clean up this link
                return;
            }

            this._runManager.OnUnhandledException(
                new InstrumentErrorException("MethStatus.seq terminated unexpectedly", e.ExitCode));

            // The instrument's own error code is kept when it has one. Otherwise a
            // MethStatusTerminated error is created so BackgroundExitCode always holds an error.
            if (e.ExitCode.IsError)
            {
                this._runManager.BackgroundExitCode = e.ExitCode;
            }
            else
            {
                this._runManager.BackgroundExitCode = RunTimeError.Create(MethodRunExitCode.MethStatusTerminated);
            }
        }

        /// <summary>Handles the Output event of the _eventPumpLink.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Solrato.InstrumentCommunication.EventArgs.OutputEventArgs" /> instance containing the event data.</param>
        private void _eventPumpLink_Output(object sender, OutputEventArgs e)
        {
            this._runManager.CycleEventManager.OnCycleEvent(e.Text);
        }

        /// <summary>
        /// Handles the Ready event of the _eventPumpLink.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs" /> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "evpump")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "MethodRunManagers")]
        private void _eventPumpLink_Ready(object sender, ReadyEventArgs e)
        {
            // Exit code 106:3 is checked first because it is a specific case with its own message.
            // It must come before the generic aborted and error branches.
            if (e.ExitCode.Equals(106, 3))
            {
                this._runManager.BackgroundExitCode = e.ExitCode;
                
                this._runManager.OnUnhandledException(
                    new InstrumentErrorException(
                        "An \"evpump\" command is already running in the instrument, cycle events will not work. \nNOTE: This can be an indication that you are trying to connect two MethodRunManagers to the same instrument.",
                        e.ExitCode));
            }
            else if (e.ExitCode.IsAborted || e.ExitCode.IsConnectionLost)
            {
                // Just cause we clean up this link
                return;
            }
            else if (e.ExitCode.IsError)
            {
                this._runManager.BackgroundExitCode = e.ExitCode;
            }
            else
            {
                this._runManager.OnUnhandledException(
                    new InstrumentErrorException("\"evpump\" terminated unexpectedly, without an exit code.", e.ExitCode));

                this._runManager.BackgroundExitCode = RunTimeError.Create(MethodRunExitCode.EvPumpTerminated);
            }
        }

        /// <summary>
        /// Handles the Ready event of the SimulatorLink.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs" /> instance containing the event data.</param>
        private void SimulatorLink_Ready(object sender, ReadyEventArgs e)
        {
            // Only a lost connection that is also aborted is ignored. An abort without a
            // connection loss still falls through to the error check below.
            if (e.ExitCode.IsAborted)
            {
                // We don't care about a simulator being aborted . . . user can gettin a 'Lost Connection'
                if (e.ExitCode.IsConnectionLost)
                {
                    return;
                }
            }

            if (e.ExitCode.IsError)
            {
                this._runManager.BackgroundExitCode = e.ExitCode;
            }
        }

        /// <summary>
        /// Handles DispatcherUnhandled exceptions.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Threading.DispatcherUnhandledExceptionEventArgs" /> instance containing the event data.</param>
        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this._runManager.OnUnhandledException(e.Exception);
            // Marking the exception handled keeps the dispatcher loop, and with it every link,
            // running.
            e.Handled = true;
        }

        /// <summary>Handles the ConnectionStateChanged event of the _informationLink control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Solrato.InstrumentCommunication.EventArgs.ConnectionStateChangedEventArgs"/>
        /// instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void _informationLink_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            try
            {
                // Going online re-reads the simulator flag and restarts monitoring and the data
                // fetch. Each reconnect repeats the full initialization.
                if (e.State == ConnectionState.Online)
                {
                    this.IsSimulatorUsed = e.IsSimulator;
                    this.StartStatusAndCycleEventMonitors();
                    this.FetchInstrumentInformation();
                }
                else
                {
                    // A null-conditional call is used because Dispose may already have released
                    // and cleared the event.
                    this._initializedEvent?.Reset();
                }
            }
            catch (Exception ex)
            {
                this._runManager?.OnUnhandledException(ex);
            }
        }

        private void StartStatusAndCycleEventMonitors()
        {
            // Status values are reset before MethStatus.seq starts again, so updates after a
            // reconnect do not mix with stale values.
            this._runManager.InstrumentStatus.ResetInitialValues();

            this.StatusLink.StartCommand("sequence -q MethStatus.seq");
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FetchInstrumentInformation()
        {
            try
            {
                // Returning here still runs the finally block, which sets the initialized event.
                // Waiters therefore see the failure without having to time out.
                if (this._address == null)
                {
                    this._runManager.BackgroundExitCode = RunTimeError.Create(MethodRunExitCode.MethInitInitFailedNoAddress);
                    return;
                }

                // A separate short-lived link is used for the fetch and disposed afterwards. If it
                // does not come online within 1 s, the method records an initialization failure and
                // returns, and the event pump is not started.
                using (InstrumentLink il = new InstrumentLink())
                {
                    il.Connect(this._address);
                    if (!il.OnlineWaitHandle.WaitOne(1000))
                    {
                        this._runManager.BackgroundExitCode = RunTimeError.Create(MethodRunExitCode.MethInitInitFailed);
                        return;
                    }

                    using (InstrumentRun instrumentRun = new InstrumentRun(this._address))
                    {
                        MethInit methodInit = new MethInit(instrumentRun);
                        string errorReason;
                        ExitCode exitCode;
                        if (!methodInit.TryFetchInstrumentData(out errorReason, out exitCode))
                        {
                            this._runManager.BackgroundExitCode = exitCode;
                            this._runManager.OnUnhandledException(
                                new InstrumentErrorException(errorReason, exitCode));
                            return;
                        }

                        // The flow-system data and shelf count are stored only when the fetch
                        // succeeds.
                        this._runManager.Ifc = new FlowSystem.Ifc(methodInit.IfcData);
                        this._runManager.InstrumentStatus.HotelShelfCount = methodInit.HotelShelfCount;
                    }
                }

                // After completed successfully we listen to the event pump, which in a simulator
                // is pushing events based on the simulator speed relative to real time.
                this.EventPumpLink.StartCommand("EvPump");
            }
            catch (InstrumentCommunicationException x)
            {
                // The exit code is always recorded, but aborted communication is not reported as
                // an unhandled exception.
                this._runManager.BackgroundExitCode = x.ExitCode;
                if (!x.ExitCode.IsAborted)
                {
                    this._runManager.OnUnhandledException(x);
                }
            }
            catch (Exception ex)
            {
                this._runManager.BackgroundExitCode = RunTimeError.Create(MethodRunExitCode.MethInitInitFailed);
                this._runManager.OnUnhandledException(ex);
            }
            finally
            {
                // This is set on every path, so WaitForInitializationIfNecessary never waits the
                // full timeout because of a failed fetch.
                this._initializedEvent.Set();
            }
        }

        /// <summary>Aborts all running instrument links.
        /// </summary>
        /// <returns> <c>true</c> if instrument thread was not shutdown yet.</returns>
        internal bool Abort()
        {
            lock (this)
            {
                // Only the main and sequence trace links are aborted here. The monitoring links
                // keep running.
                foreach (var il in new[] { this.InstrumentLink, this.SequenceTraceLink })
                {
                    // If either link is offline, the loop stops without killing the rest. Nothing
                    // further can be cancelled.
                    if (il.ConnectionState != ConnectionState.Online)
                    {
                        // cannot cancel anything, no more command executed by sequence trace.
                        return !this._disposed;
                    }
                    else if (il.IsConnected() && il.IsBusy)
                    {
                        il.KillCommand();
                    }
                }
            }

            return !this._disposed;
        }

        /// <summary>
        /// Stops any running links.
        /// </summary>
        private void StopAnyRunningLinks()
        {
            lock (this)
            {
                foreach (var il in this._linkList)
                {
                    if (il.IsBusy)
                    {
                        il.KillCommand();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the tread and clean up after it.
        /// </summary>
        private void StopAndDisposeLinks()
        {
            // Running commands are killed first, and only then are links disconnected and
            // disposed. StopAnyRunningLinks takes the lock itself, so it is called outside this
            // lock.
            this.StopAnyRunningLinks();

            lock (this)
            {
                foreach (var il in this._linkList)
                {
                    il.Disconnect();
                    il.Dispose();
                }

                // Clearing the list means a later StopAnyRunningLinks or Abort finds no disposed
                // links to kill.
                this._linkList.Clear();
            }
        }

        /// <summary>Releases the unmanaged resources used by the instance and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// 	<c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls skip the cleanup but still set _disposed.
            if (!this._disposed)
            {
                // The finalizer path skips the wait handles and link killing, and only shuts down
                // the dispatcher.
                if (disposing)
                {
                    // dispose managed resources: this is only done when coming
                    // from outside not when coming through the finalizer
                    this.StopAnyRunningLinks();

                    if (this._startedEvent != null)
                    {
                        this._startedEvent.Dispose();
                        this._startedEvent = null;
                    }

                    if (this._initializedEvent != null)
                    {
                        this._initializedEvent.Dispose();
                        this._initializedEvent = null;
                    }
                }

                // InvokeShutdown can be called from any thread. It ends Dispatcher.Run, and the
                // thread's finally block then disposes the links.
                this.Dispatcher.InvokeShutdown();
            }

            this._disposed = true;
        }

        /// <summary>Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Gets a value indicating whether this instance uses simulator.
        /// </summary>
        public bool IsSimulatorUsed { get; private set; }

        /// <summary>
        /// Gets the instrument link.
        /// </summary>
        /// <value>The instrument link.</value>
        public InstrumentLink InstrumentLink { get; private set; }

        /// <summary>
        /// Gets the sequence trace link.
        /// </summary>
        /// <value>The sequence trace link.</value>
        public InstrumentLink SequenceTraceLink { get; private set; }

        /// <summary>
        /// Gets the curve link.
        /// </summary>
        /// <value>The curve link.</value>
        public InstrumentLink CurveLink { get; private set; }

        /// <summary>
        /// Gets the information link.
        /// </summary>
        /// <value>The information link.</value>
        public InstrumentLink InformationLink { get; private set; }

        /// <summary>
        /// Gets the status link.
        /// </summary>
        /// <value>The status link.</value>
        public InstrumentLink StatusLink { get; private set; }

        /// <summary>
        /// Gets the event pump link.
        /// </summary>
        /// <value>The event pump link.</value>
        public InstrumentLink EventPumpLink { get; private set; }

        /// <summary>
        /// Gets the A prog control link.
        /// </summary>
        /// <value>The A prog control link.</value>
        public InstrumentLink AProgControlLink { get; private set; }

        /// <summary>
        /// Gets the call back link.
        /// </summary>
        /// <value>The call back link.</value>
        public InstrumentLink CallBackLink { get; private set; }

        /// <summary>
        /// Gets the dip link.
        /// </summary>
        /// <value>The dip link.</value>
        public InstrumentLink DipLink { get; private set; }

        /// <summary>
        /// Gets the added commands link.
        /// </summary>
        /// <value>The added commands link.</value>
        public InstrumentLink AddedCommandsLink { get; private set; }

        /// <summary>
        /// Gets the simulator link.
        /// </summary>
        /// <value>The simulator link.</value>
        public InstrumentLink SimulatorLink { get; private set; }

        /// <summary>
        /// Gets the dispatcher.
        /// </summary>
        /// <value>The dispatcher.</value>
        public Dispatcher Dispatcher { get; private set; }
    }
}
