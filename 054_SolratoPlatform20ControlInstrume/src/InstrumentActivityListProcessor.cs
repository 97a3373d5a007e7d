/*
 * Runs queued instrument activities one at a time on a background worker thread. Adding an
 * activity starts the worker if it is not alive, appends the activity and signals an auto-reset
 * event. The worker takes the head of the list as the current activity, starts it on the
 * activity's own background thread, and then waits for either the activity's ReadyEvent or the
 * disconnect event. When the activity is ready, HandleCurrentlyRunningActivityState raises
 * ActivityReady, clears the queue if the activity was aborted, and records its state. The list
 * object is the lock for both the queue and the current activity, and most events are raised while
 * that lock is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using InstrumentActivityQueue = Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    internal class InstrumentActivityListProcessor : IDisposable
    {
        /// <summary>
        /// Supplies the connection and chip state that is handed to each activity when it starts.
        /// </summary>
        private readonly ICurrentState _state;
        /// <summary>
        /// Holds the state of the activity most recently started or finished; it is Ready until the
        /// first activity runs.
        /// </summary>
        public InstrumentActivityState QueueActivityState { get; private set; }
        /// <summary>
        /// Public field that is also the lock object for the queue and the current activity, so
        /// outside code that touches it should lock on it too.
        /// </summary>
        public List<IInstrumentActivityInternals> InstrumentActivityList = new List<IInstrumentActivityInternals>();
        /// <summary>
        /// Auto-reset, so each Set releases one idle wait of the worker. An add made while an
        /// activity runs leaves it signalled, which costs at most one extra loop pass.
        /// </summary>
        private readonly AutoResetEvent _instrumentActivityListAddEvent = new AutoResetEvent(false);
        private Thread _instrumentActivityListHandlerThread;
        /// <summary>
        /// Non-null from the moment an activity is taken off the queue until its readiness is
        /// handled. The worker sets and clears it under the lock, but IsAbortable and Abort read it
        /// without the lock.
        /// </summary>
        private IInstrumentActivityInternals _currentActivity;
        /// <summary>
        /// Manual-reset, so once set it ends every later wait of the worker. It is reset before
        /// each new worker thread starts.
        /// </summary>
        private readonly ManualResetEvent _disconnectEvent = new ManualResetEvent(false);

        /// <summary>
        /// Time limit for each join of the worker thread or an activity thread before that thread
        /// is aborted.
        /// </summary>
        private const int ThreadJoinShortMs = 2000;

        private readonly ILogger _logger;
        private const string LogPrefix = "InstrumentActivityListProcessor.";
        #region ItemAdded

        public event EventHandler<InstrumentActivityEventArgs> ItemAdded;
        #endregion
        #region ItemRemoved

        public event EventHandler<InstrumentActivityEventArgs> ItemRemoved;
        #endregion

        #region ItemRemovedOnRequest

        public event EventHandler<InstrumentActivityRemovedEventArgs> ItemRemovedOnRequest;

        #endregion

        #region Cleared


        public event EventHandler<InstrumentActivityListClearedEventArgs> Cleared;

        #endregion

        #region ActivityStarting


        public event EventHandler<InstrumentActivityEventArgs> ActivityStarting;

        #endregion

        #region ActivityReady


        public event EventHandler<InstrumentActivityEventArgs> ActivityReady;

        #endregion
        public InstrumentActivityListProcessor(ICurrentState state)
        {
            _state = state;
            _logger = LogManager.GetLogger<InstrumentActivityListProcessor>(this);
            QueueActivityState = InstrumentActivityState.Ready;
        }

        #region Access methods

        /// <summary>
        /// Only a started activity counts as running; activities still waiting in the queue do not.
        /// </summary>
        public bool IsAnyActivityRunning()
        {
            lock (InstrumentActivityList)
            {
                return _currentActivity != null;
            }
        }

        public bool IsIdle()
        {
            return (!IsAnyActivityRunning());
        }

        public bool IsEmptyAndIdle()
        {
            lock (InstrumentActivityList)
            {
                if (_currentActivity != null)
                {
                    return false;
                }

                return InstrumentActivityList.Count == 0;
            }
        }
        public bool IsQueueEmpty()
        {
            lock (InstrumentActivityList)
            {
                return InstrumentActivityList.Count == 0;
            }
        }

        /// <summary>
        /// Copies the field once so that the null check and the IsAbortable read see the same
        /// activity. With nothing running, the result is true.
        /// </summary>
        public bool IsAbortable()
        {
            var runningActivity = _currentActivity;

            return runningActivity == null || runningActivity.IsAbortable;
        }

        /// <summary>
        /// Does nothing when no activity runs or the running one is not abortable. Otherwise it
        /// first clears the waiting queue with reason ActivityAborted, so the worker will not start
        /// those activities next, and then passes abortActivity on to the running activity.
        /// </summary>
        public void Abort(IInstrumentActivityInternals abortActivity)
        {
            var runningActivity = _currentActivity;
            if (runningActivity == null)
            {
                return;
            }

            if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithActivityData("Abort", runningActivity)); }

            if (runningActivity.IsAbortable)
            {
                ClearInstrumentActivityList(InstrumentActivityListClearReason.ActivityAborted);
                runningActivity.Abort(abortActivity);
            }
        }
        #endregion
        /// <summary>
        /// Called only from AddToInstrumentActivityList while the list lock is held, so two
        /// concurrent adds cannot each create a thread.
        /// </summary>
        private void StartBackgroundThreadIfItIsNotRunning()
        {
            if ((_instrumentActivityListHandlerThread != null) && (_instrumentActivityListHandlerThread.IsAlive))
            {
                return;
            }

            // Without this reset, a worker started after an earlier stop would see the disconnect
            // event still set and exit at once.
            _disconnectEvent.Reset();
            // A background thread, so it does not keep the process alive.
            _instrumentActivityListHandlerThread = new Thread(InstrumentActivityListWorkerThread)
            {
                Name = "InstrumentActivityListHandlerThread",
                IsBackground = true
            };
            _instrumentActivityListHandlerThread.Start();
        }

        /// <summary>
        /// Aborts the running activity if it is abortable and signals disconnect, so the worker's
        /// wait returns index 1 and its loop ends. If the worker has not ended within 2000 ms, the
        /// thread is aborted and given another 2000 ms.
        /// </summary>
        public void StopBackgroundThread()
        {
            if (_instrumentActivityListHandlerThread == null)
            {
                return;
            }

            Abort(null);
            _disconnectEvent.Set();

            if (_instrumentActivityListHandlerThread.IsAlive)
            {
                if (!_instrumentActivityListHandlerThread.Join(ThreadJoinShortMs))
                {
                    _instrumentActivityListHandlerThread.Abort();
                    _instrumentActivityListHandlerThread.Join(ThreadJoinShortMs);
                }

                // The reference is dropped only if the thread was still alive; a dead thread's
                // reference stays, and a later add replaces it because it is no longer alive.
                _instrumentActivityListHandlerThread = null;
            }
        }

        #region Instrument-activity queue management
        /// <summary>
        /// Stamps the request id before queuing so that GetActivityId and RemoveActivity(Guid) can
        /// find the activity.
        /// </summary>
        public void AddToInstrumentActivityList(Guid requestId, IInstrumentActivityInternals activity)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithActivityData("AddToInstrumentActivityList", activity)); }

            activity.RequestId = requestId;

            AddToInstrumentActivityList(activity);
        }

        public void AddToInstrumentActivityList(IInstrumentActivityInternals activity)
        {
            lock (InstrumentActivityList)
            {
                // A newly started worker blocks on the same lock until this add releases it, so it
                // always sees the new item.
                StartBackgroundThreadIfItIsNotRunning();
                InstrumentActivityList.Add(activity);
                _instrumentActivityListAddEvent.Set();
                OnItemAdded(activity);
            }
        }

        /// <summary>
        /// Checks the running activity first and then the queue, returning the first match in queue
        /// order, or null when nothing matches.
        /// </summary>
        public IInstrumentActivityInternals GetActivityId(Guid requestId)
        {
            lock (InstrumentActivityList)
            {
                if ((_currentActivity != null) && (_currentActivity.RequestId == requestId))
                {
                    return _currentActivity;
                }

                return InstrumentActivityList.FirstOrDefault(a => a.RequestId == requestId);
            }
        }

        public IInstrumentActivityInternals GetCurrentActivity()
        {
            lock (InstrumentActivityList)
            {
                return _currentActivity;
            }
        }

        /// <summary>
        /// Raises Cleared with the given reason and clientData even when the queue was already
        /// empty. The running activity is not affected.
        /// </summary>
        public void ClearInstrumentActivityList(InstrumentActivityListClearReason reason, object clientData = null)
        {
            if (InstrumentActivityList != null)
            {
                lock (InstrumentActivityList)
                {
                    InstrumentActivityList.Clear();
                    OnCleared(reason, clientData);
                }
            }
        }

        #region Remove

        /// <summary>
        /// The running activity is no longer in the list, so passing it returns false and raises no
        /// ItemRemoved.
        /// </summary>
        public bool RemoveActivity(IInstrumentActivityInternals activity)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithActivityData("RemoveActivity", activity)); }

            var removed = false;

            if (RemoveActivityFromList(activity))
            {
                OnItemRemoved(activity);
                removed = true;
            }

            return removed;
        }

        /// <summary>
        /// GetActivityId can return the running activity; in that case nothing is removed and the
        /// result is false.
        /// </summary>
        public bool RemoveActivity(Guid requestId)
        {
            var activity = GetActivityId(requestId);

            return activity != null && RemoveActivity(activity);
        }

        private bool RemoveActivityFromList(IInstrumentActivityInternals activity)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithActivityData("RemoveActivityFromList", activity)); }

            var removed = false;
            lock (InstrumentActivityList)
            {
                if (InstrumentActivityList.Count > 0)
                {
                    removed = InstrumentActivityList.Remove(activity);
                }
            }

            return removed;
        }

        /// <summary>
        /// The activity to remove is found by removeParameters.RequestIdToRemove, while requestId
        /// only goes into the event arguments. The nested lock in RemoveActivityFromList is fine
        /// because Monitor locks are re-entrant.
        /// </summary>
        public bool RemoveActivityOnRequest(Guid requestId, InstrumentActivityQueue.InstrumentActivityParametersRemoveAction removeParameters)
        {
            bool result = false;

            if (_logger.IsDebugEnabled) { _logger.Debug(FormattableString.Invariant($"->{nameof(RemoveActivityOnRequest)}, ReorderToLowerIndex={removeParameters.RemoveOnReorderToLowerIndex}, MoveRemovedObjectToLowerIndex={removeParameters.MoveRemovedObjectToLowerIndex}, RemoveMultistepRunStep={removeParameters.RemoveMultistepRunStep}")); }

            lock (InstrumentActivityList)
            {
                var removeActivity = InstrumentActivityList.Where(s => s.RequestId.Equals(removeParameters.RequestIdToRemove)).ToList().FirstOrDefault();

                if (removeActivity != null && RemoveActivityFromList(removeActivity))
                {
                    OnItemRemovedOnRequest(requestId, removeActivity, removeParameters.RemoveMultistepRunStep);
                    result = true;
                }
            }

            if (_logger.IsDebugEnabled) { _logger.Debug(FormattableString.Invariant($"<-{nameof(RemoveActivityOnRequest)}, return={result}")); }

            return result;
        }

        #endregion

        /// <summary>
        /// The worker calls this on every loop pass. It returns without effect when nothing runs or
        /// the activity is not IsReady. Otherwise it raises ActivityReady, clears the queue if the
        /// activity ended Aborted, copies the final state, and clears the current activity so the
        /// same pass can start the next one.
        /// </summary>
        public void HandleCurrentlyRunningActivityState()
        {
            lock (InstrumentActivityList)
            {
                var currentActivity = _currentActivity;
                if (currentActivity == null)
                {
                    return;
                }
                if (!currentActivity.IsReady)
                {
                    if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithMessageAndActivityData("HandleCurrentlyRunningActivityState", " !IsReady", currentActivity)); }

                    return;
                }
                OnActivityReady(currentActivity);
                if (currentActivity.State == InstrumentActivityState.Aborted)
                {
                    ClearInstrumentActivityList(InstrumentActivityListClearReason.ActivityAborted);
                }
                QueueActivityState = currentActivity.State;
                _currentActivity = null;
            }
        }

        /// <summary>
        /// Requires the list lock to be held and the list to be non-empty; the worker checks Count
        /// first. ActivityStarting is raised before the activity starts, so handlers see it before
        /// it runs.
        /// </summary>
        private void PopAndStartNextActivity()
        {
            _currentActivity = InstrumentActivityList[0];
            InstrumentActivityList.RemoveAt(0);
            OnActivityStarting(_currentActivity);

            _currentActivity.StartAsBackgroundThread(_state.ConnectionState, _state.ChipState);
            QueueActivityState = _currentActivity.State;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void InstrumentActivityListWorkerThread()
        {
            try
            {
                // A new worker begins with no current activity, dropping any reference left by a
                // previous worker.
                _currentActivity = null;
                if (_logger.IsDebugEnabled) { _logger.Debug(FormattableString.Invariant($"->{LogPrefix}{nameof(InstrumentActivityListWorkerThread)}")); }

                while (true)
                {
                    lock (InstrumentActivityList)
                    {
                        HandleCurrentlyRunningActivityState();

                        if (_currentActivity == null)
                        {
                            if (InstrumentActivityList.Count > 0)
                            {
                                PopAndStartNextActivity();
                            }
                        }

                        if (_logger.IsDebugEnabled) { _logger.Debug(FormattableString.Invariant($"--{LogPrefix}{nameof(InstrumentActivityListWorkerThread)} Queue State: {QueueActivityState} isRunning: {_currentActivity != null} QLen: {InstrumentActivityList.Count}")); }
                    }

                    if (_currentActivity != null)
                    {
                        // A new handle array is built on each pass because the current activity
                        // changes between passes.
                        if (WaitHandle.WaitAny(new WaitHandle[] { _currentActivity.ReadyEvent, _disconnectEvent }) != 1)
                        {
                            continue;
                        }
                        break;
                    }
                    else
                    {
                        if (WaitHandle.WaitAny(new WaitHandle[] { _instrumentActivityListAddEvent, _disconnectEvent }) == 1)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the worker. It is logged and reported as
                // InstrumentActivityQueueCrashed, and the next add starts a fresh thread because
                // this one is no longer alive.
                _logger.Error(ex);
                RunTimeError.ReportError("Instrument activity queue: " + ex.Message
                    , InstrumentManagerExitCode.InstrumentActivityQueueCrashed);
            }
            finally
            {
                if (_logger.IsDebugEnabled) { _logger.Debug(FormattableString.Invariant($"<-{LogPrefix}{nameof(InstrumentActivityListWorkerThread)}")); }
            }
        }

        #endregion

        #region Event generators

        private static string DebugGetProcedureWithActivityData(string procedureName, IInstrumentActivity activity)
        {
            return DebugGetProcedureWithMessageAndActivityData(procedureName, "", activity);
        }

        private static string DebugGetProcedureWithMessageAndActivityData(string procedureName, string message, IInstrumentActivity activity)
        {
            string error = (activity.Error == null) ? "" : ", error=" + activity.Error.ErrorCode;

            // Produces the prefix, procedure name and message, followed by type, name ("null" if
            // missing), id, state and, when present, the error code.
            return FormattableString.Invariant($"{LogPrefix}{procedureName}{message}, type={activity?.ActivityType}, name={activity?.DisplayName ?? "null"}, id={activity?.RequestId ?? Guid.Empty}, state={activity?.State}{error}");
        }

        private void OnItemAdded(IInstrumentActivity activity)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithActivityData("OnItemAdded", activity)); }

            ItemAdded?.Invoke(this, new InstrumentActivityEventArgs(activity));
        }





        private void OnCleared(InstrumentActivityListClearReason reason, object clientData)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug(FormattableString.Invariant($"{LogPrefix}{nameof(OnCleared)}, reason={reason}")); }

            Cleared?.Invoke(this, new InstrumentActivityListClearedEventArgs(reason, clientData));
        }

        private void OnItemRemoved(IInstrumentActivity activity)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithActivityData("OnItemRemoved", activity)); }

            ItemRemoved?.Invoke(this, new InstrumentActivityEventArgs(activity));
        }

        private void OnItemRemovedOnRequest(Guid requestId, IInstrumentActivity activity, bool removeMultistepActivityRunStep)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithActivityData("OnItemRemovedOnRequest", activity) + FormattableString.Invariant($", removeMultistepActivityRunStep={removeMultistepActivityRunStep}")); }

            ItemRemovedOnRequest?.Invoke(this, new InstrumentActivityRemovedEventArgs(InstrumentActivityRemovedEventArgs.ActivityRemoveType.RemovedOnRequest, false, requestId, activity, removeMultistepActivityRunStep));
        }

        private void OnActivityStarting(IInstrumentActivity activity)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithActivityData("OnActivityStarting", activity)); }

            ActivityStarting?.Invoke(this, new InstrumentActivityEventArgs(activity));
        }

        private void OnActivityReady(IInstrumentActivity activity)
        {
            if (_logger.IsDebugEnabled) { _logger.Debug(DebugGetProcedureWithActivityData("OnActivityReady", activity)); }

            ActivityReady?.Invoke(this, new InstrumentActivityEventArgs(activity));
        }

        #endregion

        #region Dispose pattern  [CA1001]
        /// <summary>
        /// The worker is stopped before the two events are disposed, so it never waits on a
        /// disposed handle. The running activity is then aborted even if it is not abortable; its
        /// thread gets 2000 ms to finish before it is aborted, and the activity is disposed.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stop thread.
                if (_instrumentActivityListHandlerThread != null)
                {
                    StopBackgroundThread();
                }

                _instrumentActivityListAddEvent.Dispose();
                _disconnectEvent.Dispose();

                var runningActivity = _currentActivity;
                if (runningActivity != null)
                {
                    runningActivity.Abort(null);

                    var thread = runningActivity.BackgroundThread;
                    if (thread != null)
                    {
                        if (!thread.Join(ThreadJoinShortMs))
                        {
                            thread.Abort();
                        }
                    }

                    runningActivity.Dispose();
                }

            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
