using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    /// <summary>
    /// Holds at most one pending abort activity; a newer request replaces an older one not yet
    /// started, and each one's update events are relayed while it is held.
    /// </summary>
    public class AbortActivityManager
    {
        readonly Action<InstrumentActivityUpdateReason> _actionUpdateEventRelayProcedure;
        IInstrumentActivityInternals _pendingAbortActivity;
        IInstrumentActivityInternals _currentAbortActivity;

/// <summary>
/// Is true during Abort Activities (regardless of currently pending abort activities)
///<remarks>
/// because the Abort Activity can Run Activities with or without Abort flag, this can not be used to determine during whether
/// or not a run is Aborted.
/// </remarks>
/// </summary>
        public bool IsAborting
        {
            get;
            private set;
        }
        public bool IsAbortable
        {
            get
            {
                // Reads under the same lock that guards the pending slot, so callers see a
                // consistent current activity; null yields false.
                lock (this)
                    return _currentAbortActivity?.IsAbortable ?? false;
            }
        }
        public AbortActivityManager(Action<InstrumentActivityUpdateReason> actionUpdateEventRelayProcedure)
        {
            _actionUpdateEventRelayProcedure = actionUpdateEventRelayProcedure;
        }

        public void AddAbortPendingActivity(IInstrumentActivityInternals abortActivity)
        {
            if (abortActivity == null)
                return;
            // Subscribed before the lock; the handler is removed only after the activity has run,
            // so a replaced pending activity stays subscribed.
            abortActivity.InstrumentActivityUpdate += AbortActivityInstrumentActivityUpdate;
            lock (this)
            {
                // The PendingActivity update is raised only when the slot goes from empty to
                // filled, not on each replacement.
                if (_pendingAbortActivity == null)
                {
                    _actionUpdateEventRelayProcedure(InstrumentActivityUpdateReason.None);
                }
                _pendingAbortActivity = abortActivity;
            }
        }

        void AbortActivityInstrumentActivityUpdate(object sender, InstrumentActivityUpdateDuringRunEventArgs e)
        {
            _actionUpdateEventRelayProcedure(e.Reason);
        }

        IInstrumentActivityInternals PopPendingAbortActivity()
        {
            IInstrumentActivityInternals result;
            lock (this)
            {
                // Taking and clearing under one lock means an activity added during a run is
                // picked up on the next loop pass and never run twice.
                result = _pendingAbortActivity;
                _pendingAbortActivity = null;
            }
            return result;
        }
        /// <summary>
        /// Starts any pending abort activities, this method will loop until no more abort activities are queued
        /// </summary>
        /// <returns>true if Abort activities have been executed by this method call</returns>
        public bool RunAnyPendingAbortActivity()
        {
            while (true)
            {
                // _currentAbortActivity is assigned outside the lock, while IsAbortable reads it
                // inside one.
                _currentAbortActivity = PopPendingAbortActivity();
                if (_currentAbortActivity == null)
                    return IsAborting;  // If there never was an Abort activity the run has not been aborted
                IsAborting = true;

                // Note that this method can report instrument export data errors, abort activity can still return instrument error:
                _currentAbortActivity.RunActivityRootProcedure();
                if (_currentAbortActivity.State == InstrumentActivityState.Failed)
                {
                    // Error state is reported but does not stop the loop; later pending aborts
                    // still run.
                    RunTimeError.ReportError(_currentAbortActivity);
                }
                // Unsubscribed after running so final state updates from the activity still reach
                // the relay.
                _currentAbortActivity.InstrumentActivityUpdate -= AbortActivityInstrumentActivityUpdate;
            }
        }
    }
}
