/*
 * Runs one MDL method at a time on a dedicated background thread and routes instrument link output
 * into the data processor and callback handling. Start marks the engine busy, creates a fresh
 * MethodDataProcessor and starts the thread. The thread subscribes to the curve, AProgControl,
 * callback and dip links, builds a RunContext and runs the method; afterwards it unsubscribes,
 * finishes the run and reports OnRunReady. Callback lines either wait for report points, start a
 * callback or end one. Abort and TerminateWithError start a helper thread that keeps aborting the
 * communication thread until the run stops being busy. Locking on this serializes Start, Abort,
 * Stop, TerminateWithError and the end-of-run bookkeeping.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.DataProcessing;
using Solrato.Platform20.Control.MethodRun.DynamicCommands;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.UsageData;
using EventArgs = Solrato.Platform20.Control.MethodRun.EventArgs;

namespace Solrato.Platform20.Control.MethodRun
{
    internal class RunEngineThread : IDisposable
    {
        #region Private Members
        private readonly ILogger _logger;
        /// <summary>
        /// Created in the constructor and kept across runs; disposed and set to null only in
        /// Dispose.
        /// </summary>
        internal InstrumentCommunicationThread InstrumentCommunicationThread { get; private set; }

        private bool _disposed;
        private MethodRunManager _runManager;
        private Thread _myThread;
        private Thread _abortingThread;
        private MdlMethod _mdlMethod;
        private MethodDataProcessor _dataProcessor;
        private AddCommandManager _addCommandManager;
        /// <summary>
        /// True from Start until the run thread's end-of-run lock; IsBusy reads it without taking
        /// the lock.
        /// </summary>
        private bool _busy;
        /// <summary>
        /// Set on the run thread once the context is built and reset to null after disposal in
        /// RunEngineThreadProcedure; the callback handlers, Abort, Stop and TerminateWithError read
        /// it from other threads.
        /// </summary>
        private RunContext _currentRunContext;

        public void CheckIfBusy()
        {
            if (IsBusy())
            { throw new RuntimeException("The RunEngine is Busy"); }
        }

        private void CheckIfDisposed()
        {
            if (_disposed)
            { throw new System.ObjectDisposedException("RunEngineThread"); }
        }

        #endregion

        #region Constructor/Destructor

        public RunEngineThread(MethodRunManager methodRunManager)
        {
            _logger = LogManager.Instance.GetLogger(GetType());
            _runManager = methodRunManager;
            InstrumentCommunicationThread = new InstrumentCommunicationThread(methodRunManager);
            InstrumentCommunicationThread.AllPendingEventsReceived += InstrumentCommunicationThread_AllPendingEventsReceived;
        }

        ~RunEngineThread()
        {
            Dispose(false);
        }

        /// <summary>
        /// Sets the event carried in the arguments when the communication thread reports that all
        /// pending events arrived, releasing whoever waits on it.
        /// </summary>
        void InstrumentCommunicationThread_AllPendingEventsReceived(object sender, EventArgs.WaitForThreadEventArgs e)
        {
            e.MessageReceivedEvent.Set();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void _myCurveLink_Output(object sender, OutputEventArgs e)
        {
            try
            {
                _dataProcessor.CurrentCycle.AddCurveData(e.Text);
            }
            catch (System.Exception theException)
            {
                _runManager.OnUnhandledException(theException);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AProgControlLink_Output(object sender, OutputEventArgs e)
        {
            try
            {
                if (!_dataProcessor.TryAddAProgControlData(e.Text))
                {
                    throw new RuntimeException("Invalid AProgControlDataLink data: " + e.Text);
                }
            }
            catch (System.Exception theException)
            {
                _runManager.OnUnhandledException(theException);
            }
        }

        /// <summary>
        /// Callback start lines look like "&lt;id&gt; CALLBACK"; "12 CALLBACK" selects active
        /// callback 12, and the keyword comparison is case-sensitive. The work request manager gets
        /// the first chance to handle the callback. Otherwise it becomes the current callback and
        /// its command line is registered as a replay block name. A replay block with that name is
        /// started, and if it fails to start the callback exits the method; when no such block
        /// exists, the callback is passed to the client through the run manager.
        /// </summary>
        private void OnCallBackStart(string[] arguments, string callbackText)
        {
            _logger.Info($"->CallBackStart: {callbackText}");
            int callbackId;
            if (!int.TryParse(arguments[0], out callbackId))
            {
                throw new RuntimeException("CallBack id is not a valid integer: " + callbackText);
            }

            if (!arguments[1].Equals("CALLBACK"))
            {
                throw new RuntimeException("Invalid CallBack syntax: " + callbackText);
            }

            CallbackProxy callback;
            if (!_dataProcessor.ActiveCallBacks.TryGetValue(callbackId, out callback))
            {
                throw new RuntimeException(FormattableString.Invariant($"CallBack id not found: {callbackId} Valid Ids: {string.Join(",", _dataProcessor.ActiveCallBacks.Keys)}"));
            }

            callback.OnStart(InstrumentCommunicationThread.CallBackLink);

            if (_currentRunContext.WorkRequestManager.TryHandleWorkRequest(callback.CommandLine, callback, _currentRunContext))
            {
                return;
            }

            _currentRunContext.CurrentCallback = callback;
            ReplayBlockName command = _addCommandManager.RegisterReplayBlockName(callback.CommandLine, _currentRunContext.CurrentCommandBlock);
            if (_mdlMethod.ReplayBlockManager.IsBlockNameUsed(command.FullName))
            {
                bool replayStarted = _mdlMethod.ReplayBlockManager.StartReplayBlock(command.FullName, _currentRunContext);
                if (!replayStarted)
                {
                    callback.Exit(HowToExit.ExitMethod);
                }
            }
            else
            {
                _runManager.OnCallBackStarted(callback.CreateInstrumentCallBack(_addCommandManager, _mdlMethod?.AppendMainMdlManager));
            }
        }

        /// <summary>
        /// Exit lines look like "Exit: &lt;id&gt; &lt;exitcode&gt;", so the id is the second token
        /// and the code the third. The proxy is told the result, the current callback is cleared
        /// and the id is removed from the active set, so a repeated exit for the same id throws. A
        /// finished work request ends handling; otherwise the add-command manager is told the
        /// callback is ready.
        /// </summary>
        private void OnCallBackExit(string[] arguments, string callbackText)
        {
            _logger.Info($"->CallBackExit: {callbackText}");
            int callbackId;
            if (!int.TryParse(arguments[1], out callbackId))
            {
                throw new RuntimeException("Callback id is not a valid integer: " + callbackText);
            }

            if (!ExitCode.TryParse(arguments[2], out ExitCode exitCode))
            {
                throw new RuntimeException("Callback exit code is invalid: " + callbackText);
            }

            CallbackProxy callback;
            if (!_dataProcessor.ActiveCallBacks.TryGetValue(callbackId, out callback))
            {
                throw new RuntimeException(FormattableString.Invariant($"Callback id not found: {callbackId} Valid Ids: {string.Join(",", _dataProcessor.ActiveCallBacks.Keys)}"));
            }

            callback.OnExit(_runManager, exitCode);
            _currentRunContext.CurrentCallback = null;
            _dataProcessor.ActiveCallBacks.TryRemove(callbackId, out _);

            if (_currentRunContext.WorkRequestManager.TryFinishWorkRequest(callback.CommandLine))
            {
                return;
            }

            _addCommandManager.OnCallbackReady();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CallBackLink_Output(object sender, OutputEventArgs e)
        {
            try
            {
                _logger.Info(string.Format(CultureInfo.InvariantCulture,
                    "CallBack> {0}", e.Text));

                if (e.Text.Equals("RPWAIT", StringComparison.OrdinalIgnoreCase))
                {
                    OnWaitForReportPoints();
                    return;
                }

                string[] arguments = e.Text.Split(Common.SpaceArray);
                if (arguments.Length < 2 || arguments.Length > 3)
                {
                    throw new RuntimeException("Invalid CallBack data received: " + e.Text);
                }

                if (arguments[0].Equals("Exit:",
                        StringComparison.CurrentCultureIgnoreCase))
                {
                    OnCallBackExit(arguments, e.Text);
                }
                else
                {
                    OnCallBackStart(arguments, e.Text);
                }
            }
            catch (System.Exception theException)
            {
                _runManager.OnUnhandledException(theException);
            }
        }

        /// <summary>
        /// Sends a handshake event through the dispatcher and waits up to 20 seconds for the client
        /// to set it; the wait's result is not checked, so a timeout just lets the caller continue.
        /// </summary>
        private void SynchronizeWithClient()
        {
            _logger.Info("->SynchronizeWithClient");
            var timer = Stopwatch.StartNew();
            var readyEvent = new ManualResetEventSlim(false);
            _currentRunContext.ClientEventDispatcher.FireOrCacheEventFromCycle(new EventArgs.CycleDataHandshakeEventArgs(readyEvent));
            readyEvent.Wait(TimeSpan.FromSeconds(20));
            _logger.Info(FormattableString.Invariant($"<-SynchronizeWithClient, time={timer.ElapsedMilliseconds} ms"));
        }

        /// <summary>
        /// Hands the callback and sequence links, the pending-report-points event and the client
        /// synchronisation to a separate wait engine; the time spent in StartWaitingForReportPoints
        /// is logged.
        /// </summary>
        private void OnWaitForReportPoints()
        {
            _logger.Info("->WaitForReportPoints");
            var timer = Stopwatch.StartNew();
            // `SynchronizeWithClient` syncs the client run engine with the main run engine
            // so that all messages are dispatched in the correct order.
            var waitEngine = new Solrato.Platform20.Control.MethodRun.DataProcessing.RPWaitEngineThread(_currentRunContext.CallbackLink, _currentRunContext.SequenceLink,
                _currentRunContext.DataProcessor.RPointsCurrentlyPendingEvent, SynchronizeWithClient);
            waitEngine.StartWaitingForReportPoints();
            _logger.Info(FormattableString.Invariant($"<-WaitForReportPoints, time={timer.ElapsedMilliseconds} ms"));
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DipLink_Output(object sender, OutputEventArgs e)
        {
            try
            {
                _dataProcessor.AddDipRelatedData(e.Text);
            }
            catch (System.Exception theException)
            {
                _runManager.OnUnhandledException(theException);
            }
        }


        public bool IsBusy()
        {
            return _busy;
        }
        #endregion
        /// <summary>
        /// Throws when disposed or already busy. A previous abort thread gets up to 10 seconds to
        /// finish and is then dropped. _busy is set before the processor and thread are created, so
        /// a concurrent Start is rejected, and it is reset before rethrowing if setup fails. Start
        /// does not wait for the run; it returns once the thread has started.
        /// </summary>
        public void Start(MdlMethod runMethod, object theClientMethodData)
        {
            CheckIfDisposed();

            lock (this)
            {
                if (IsBusy())
                { throw new RuntimeException("Method engine is busy, cannot start new method"); }

                if (_abortingThread != null)
                {
                    _abortingThread.Join(10000);
                    _abortingThread = null;
                }

                try
                {
                    _busy = true;

                    _mdlMethod = runMethod;
                    _dataProcessor = new MethodDataProcessor(_runManager, runMethod);
                    _runManager.ClientMethodData = theClientMethodData;
                    _myThread = new Thread(RunEngineThreadProcedure) { IsBackground = true, Name = "RunEngineThread" };
                    _myThread.Start();
                }
                catch
                {

                    _busy = false;
                    // If anything goes wrong, do rethrow the exception.
                    throw;
                }
            }
        }

        /// <summary>
        /// The checks run in order: an IFC definition must exist, the data processor is
        /// initialized, and the communication thread must finish initializing or the result is
        /// ConnectionLostError. Background errors are then allowed to end the run, and one already
        /// pending fails the start. In simulation, a pending simulator exception is reported and
        /// false is returned, leaving the exit code passed in unchanged.
        /// </summary>
        private bool TryInitializeBeforeRun(RunContext context, ref ExitCode returnedExitCode)
        {
            if (_runManager.CommandManager.Ifc == null)
            {
                returnedExitCode = RunTimeError.Create(MethodRunExitCode.MissingIfcDefinition);
                return false;
            }

            _dataProcessor.InitializeBeforeRun();

            if (!InstrumentCommunicationThread.WaitForInitializationIfNecessary())
            {
                returnedExitCode = ExitCode.ConnectionLostError;
                return false;
            }

            _runManager.BackgroundExitCodeManager.TerminateRunOnErrors = true;

            if (_runManager.BackgroundExitCode.IsError)
            {
                returnedExitCode = _runManager.BackgroundExitCode;
                return false;
            }

            context.IsSimulatorUsed = InstrumentCommunicationThread.IsSimulatorUsed;
            if (context.IsSimulatorUsed)
            {
                Exception theException = context.SimulatorController.GetPendingException(true);
                if (theException != null)
                {
                    _runManager.OnUnhandledException(theException);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The usage data manager brackets the method run and the final FinishCycle. The returned
        /// value is the context's exit code, which holds the first error set during the run.
        /// </summary>
        private ExitCode RunMethod(RunContext context)
        {
            using (var runUsageDataManager = new RunUsageDataManager(context,
                       new Instrument.InstrumentStart(_runManager.InstrumentAddress)))
            {
                _mdlMethod.Run(context);
                _dataProcessor.FinishCycle();
            }
            context.SimulatorController.PassAnyUpdatedChipInfoToClient(context.ClientEventDispatcher);
            return context.ExitCode;
        }

        /// <summary>
        /// Closes the current cycle after a run failure; a second failure here is only logged, so
        /// the original exception stays the one reported.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FinishCycleFromErrorHandler()
        {
            try
            {
                _dataProcessor.FinishCycle();
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void InnerRunEngineThreadProcedure()
        {
            bool wasAborted = false;
            ExitCode exitCode = ExitCode.NoError;
            Exception pendingException = null;
            object clientMethodData;
            MdlMethod method;
            try
            {
                RunTimeError.ClearLowPriorityError();
                // Background errors must not end the run while it is being set up;
                // TryInitializeBeforeRun turns this back on once the instrument is ready.
                _runManager.BackgroundExitCodeManager.TerminateRunOnErrors = false;
                InstrumentCommunicationThread.CurveLink.Output += _myCurveLink_Output;
                InstrumentCommunicationThread.AProgControlLink.Output += AProgControlLink_Output;
                InstrumentCommunicationThread.CallBackLink.Output += CallBackLink_Output;
                InstrumentCommunicationThread.DipLink.Output += DipLink_Output;
                var newRunContext = new RunContext(_runManager, _runManager,
                    _mdlMethod,
                    InstrumentCommunicationThread.InstrumentLink,
                    InstrumentCommunicationThread.SequenceTraceLink,
                    InstrumentCommunicationThread.CurveLink,
                    InstrumentCommunicationThread.AProgControlLink,
                    InstrumentCommunicationThread.CallBackLink,
                    InstrumentCommunicationThread.StatusLink,
                    InstrumentCommunicationThread.DipLink,
                    InstrumentCommunicationThread.AddedCommandsLink,
                    _dataProcessor);

                _currentRunContext = newRunContext;
                _addCommandManager = new AddCommandManager(newRunContext, _mdlMethod.ReplayBlockManager);
                // A rejected run skips initialization and execution but still reaches OnRunReady
                // with exit code NoError.
                if (!_runManager.OnRunStarted(_mdlMethod))
                {
                    // Run is rejected.
                }
                else if (TryInitializeBeforeRun(newRunContext, ref exitCode))
                {
                    exitCode = RunMethod(newRunContext);
                }
            }
            catch (Exception theException)
            {
                FinishCycleFromErrorHandler();
                exitCode = RunTimeError.Create(MethodRunExitCode.RuntimeException);
                pendingException = theException;
            }
            finally
            {
                // The abort flag is read here because the context is disposed and cleared only
                // after this method returns.
                wasAborted = _currentRunContext?.WasRunAborted() ?? false;
                InstrumentCommunicationThread.CurveLink.Output -= _myCurveLink_Output;
                InstrumentCommunicationThread.AProgControlLink.Output -= AProgControlLink_Output;
                InstrumentCommunicationThread.CallBackLink.Output -= CallBackLink_Output;
                InstrumentCommunicationThread.DipLink.Output -= DipLink_Output;
            }

            // We do not want to keep any references from this thread after this point - 
            // as somebody might want to start a new run IN the OnRunStep (or OnRunReady) handler.
            clientMethodData = _runManager.ClientMethodData;
            method = _mdlMethod;
            try
            {
                lock (this)
                {
                    // Check if we have been aborted
                    // Only clear exit code if Abort finished normally (happens automatically)
                    // If abort finished due to timeout, we still want the exit code we had if the run ended before the
                    // abort timeout.

                    _busy = false;

                    if (_abortingThread != null)
                    {
                        // Ensure that AbortThread is removed even if its not complete
                        _abortingThread.Join(10000);
                        _abortingThread = null;
                    }

                    // A run that ends with an aborted exit code after an abort request through
                    // State is reported as no error. wasAborted is still passed on as true, so
                    // OnRunReady can tell the abort apart.
                    if (wasAborted && exitCode.IsAborted)
                    {
                        // ok we were aborted...
                        exitCode.Clear();
                    }
                }

                _dataProcessor.FinishRun(_currentRunContext);
                // The queued low-priority error replaces only a non-error result; for example, a
                // run that ends with NoError while a low-priority error is queued reports that
                // queued error.
                if (!exitCode.IsError && RunTimeError.PendingLowPriorityExitCode.IsError)
                {
                    exitCode = RunTimeError.PendingLowPriorityExitCode;
                }
            }
            finally
            {
                // OnRunReady is called even if FinishRun throws; _busy is already false at this
                // point, so its handler may start a new run.
                _runManager.OnRunReady(method, clientMethodData, exitCode, pendingException, wasAborted);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RunEngineThreadProcedure()
        {
            try
            {
                InnerRunEngineThreadProcedure();
            }
            catch (System.Exception theException)
            {
                _runManager.OnUnhandledException(theException);
            }
            finally
            {
                if (_currentRunContext != null)
                {
                    _currentRunContext.Dispose();
                    _currentRunContext = null;
                }
            }
        }

        /// <summary>
        /// Only one abort thread exists at a time. It calls Abort on the communication thread every
        /// 50 ms until the engine is no longer busy or the communication thread is disposed; for
        /// example, if the run ends after the third call, the loop stops within about 50 ms.
        /// </summary>
        private void AbortRun()
        {
            lock (this)
            {
                if (_abortingThread != null)
                {
                    // Abort thread is already running.
                    return;
                }
                // Ok here we cannot use the instrument communication thread
                // as it can be blocked. Instead start a new thread that
                // monitors the old thread until it has stopped.

                _abortingThread = new Thread(() =>
                {
                    // Now the communication link has detected that we are waiting for a time out,
                    // set abort and disconnect from instrument in a more convinient
                    // thread (not the message pump thread - that is what competly halts).
                    InstrumentCommunicationThread comThread = InstrumentCommunicationThread;
                    if (comThread == null)
                    {
                        return;
                    }
                    do
                    {
                        comThread.Abort();
                        Thread.Sleep(50);
                    }//All operations must indeed run in the message pump, 
                    //  therefore we should not Join the thread but expect it to be aborted in short time
                    while (IsBusy() &&
                              !comThread.IsDisposed);
                })
                { IsBackground = true, Name = "AbortRun" };
                _abortingThread.Start();

            }
        }

        /// <summary>
        /// Exits without locking when an abort thread already exists. Under the lock it does
        /// nothing unless the main instrument link is busy. Unless the context is already in Error,
        /// it sets State to Aborting, which latches the abort flag, and then starts the abort
        /// thread.
        /// </summary>
        internal void Abort()
        {
            CheckIfDisposed();

            if (_abortingThread != null)
            {
                // Abort thread is already running.
                return;
            }

            lock (this)
            {
                // Possible race condition; if the run is stopped and a new run is started just
                // before this code runs, we will abort the new run too, even if we should not.
                // That is the reason for this check.
                bool isBusy = InstrumentCommunicationThread.InstrumentLink.IsBusy;
                if (!isBusy)
                {
                    return;
                }
                // Set state to aborting
                var context = _currentRunContext;
                if ((context != null) && (context.State != RunState.Error))
                {
                    context.State = RunState.Aborting;
                }
                AbortRun();
            }
        }

        /// <summary>
        /// Only marks the current context with ExitAfterNextCycle; no thread is started and nothing
        /// is waited on.
        /// </summary>
        internal void Stop()
        {
            CheckIfDisposed();

            lock (this)
            {
                var context = _currentRunContext;
                if (context != null)
                {
                    context.State = RunState.ExitAfterNextCycle;
                }
            }
        }

        /// <summary>
        /// The exit code goes through the context's sticky setter, so an earlier error is kept and
        /// a Running state becomes Error. State is not set to Aborting here, so the abort flag and
        /// the clearing of aborted exit codes at run end depend only on earlier abort requests.
        /// </summary>
        internal void TerminateWithError(ExitCode theExitCode)
        {
            // NOTE: Do not call CheckIfDisposed() - causes a dead-lock if called in OnRunReady,
            // which indeed follow when the run is over...

            if (_abortingThread != null)
            {
                // Already aborting.
                return;
            }

            lock (this)
            {
                var context = _currentRunContext;
                if (context != null)
                {
                    context.ExitCode = theExitCode;
                }
                AbortRun();
            }
        }

        /// <summary>
        /// Throws if a run is in progress before anything is released. Otherwise it unhooks and
        /// disposes the communication thread and disposes the current data processor. _disposed is
        /// set even on a repeated call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                CheckIfBusy();
                _runManager = null;

                if (InstrumentCommunicationThread != null)
                {
                    InstrumentCommunicationThread.AllPendingEventsReceived -= InstrumentCommunicationThread_AllPendingEventsReceived;
                    InstrumentCommunicationThread.Dispose();
                }
                InstrumentCommunicationThread = null;
                if (_dataProcessor != null)
                {
                    _dataProcessor.Dispose();
                    _dataProcessor = null;
                }
            }
            _disposed = true;
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
