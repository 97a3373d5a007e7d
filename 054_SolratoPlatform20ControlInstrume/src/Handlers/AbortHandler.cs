/*
 * Builds abort activities bound to the connected instrument address and follows their progress as
 * an AbortState, raising StateChanged on each change. Abort creates an AbortActivity and
 * subscribes three handlers to it. The started event moves the state to Aborting. Update reasons
 * then move it to Resetting and Washing. The ready event resets it to Undefined and detaches the
 * handlers. Inside the activity, MainProcedure waits for a background task that aborts every
 * module handler and sends the abort command. It then runs the reset command, and runs the wash
 * command only when a wash was requested and the reset left the activity Running.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Configuration;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class AbortHandler
    {
        /// <summary>
        /// Holds the activity between its started and ready events and is null otherwise, so
        /// EstimatedAbortTime reports TimeSpan.Zero when no abort is in progress.
        /// </summary>
        private IInstrumentActivity _currentAbortActivity;

        private AbortState _state;

        public AbortHandler(UsageHandler usageHandler, ILogHandler logHandler, IExceptionHandler exceptionHandler)
        {
            UsageHandler = usageHandler;
            Logger = logHandler.GetLogger(GetType());
            LogHandler = logHandler;
            ExceptionHandler = exceptionHandler;

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Creating AbortHandler");
            }
        }

        private UsageHandler UsageHandler { get; set; }
        private ILogger Logger { get; set; }
        private IExceptionHandler ExceptionHandler { get; }

        private ILogHandler LogHandler { get; }

        private InstrumentAddress Address { get; set; }

        internal AbortState State
        {
            get => _state;
            // StateChanged fires only on a real change, so assigning Undefined while already
            // Undefined raises nothing.
            set
            {
                if (value != _state)
                {
                    _state = value;
                    OnStateChanged();
                }
            }
        }

        internal TimeSpan EstimatedAbortTime => _currentAbortActivity?.EstimatedRuntime ?? TimeSpan.Zero;

        /// <summary>
        /// Only stores the address. Each activity made by Abort takes the address current at
        /// construction, so activities already created keep theirs, and after Disconnect new ones
        /// receive null.
        /// </summary>
        internal void Connect(InstrumentAddress address)
        {
            Address = address;
        }

        internal void Disconnect()
        {
            Address = null;
        }

        /// <summary>
        /// Records the usage start under the activity's name before the state changes, so
        /// StateChanged listeners already see this activity through EstimatedAbortTime.
        /// </summary>
        private void action_InstrumentActivityStarted(object sender,
            InstrumentActivityStartedEventArgs args)
        {
            UsageHandler.LogUsageStart(args.Activity.Name);
            _currentAbortActivity = args.Activity;
            State = AbortState.Aborting;
        }

        private void action_InstrumentActivityUpdate(Object sender,
            InstrumentActivityUpdateDuringRunEventArgs e)
        {
            if (e.Reason == InstrumentActivityUpdateReason.Aborting)
            {
                State = AbortState.Resetting;
            }
            if (e.Reason == InstrumentActivityUpdateReason.AbortingReset)
            {
                State = AbortState.Washing;
            }
        }

        /// <summary>
        /// Returns the activity without running it. The three subscriptions are removed again in
        /// action_InstrumentActivityReady, so each abort's handlers live only until that activity
        /// reports ready.
        /// </summary>
        internal IInstrumentAbortActivity Abort(IInstrumentRun runner, Boolean wash, List<IInstrumentModuleHandler> handlers, InstrumentPostActivity finalizeAbortPostActivity)
        {
            var abortActivity = new AbortActivity(Address, runner, wash, handlers, finalizeAbortPostActivity,
                UsageHandler,
                ExceptionHandler,
                LogHandler);
            abortActivity.InstrumentActivityStarted += action_InstrumentActivityStarted;
            abortActivity.InstrumentActivityUpdate += action_InstrumentActivityUpdate;
            abortActivity.InstrumentActivityReady += action_InstrumentActivityReady;
            return abortActivity;
        }

        internal class AbortActivity : InstrumentCommandActivity, IInstrumentAbortActivity
        {
            /// <summary>
            /// Stays false until the wash step begins and is reported through
            /// CanAbortWhenNotAborting. Only the wash phase of an abort is marked abortable this
            /// way.
            /// </summary>
            private Boolean _isAbortable;
            private readonly Boolean _wash;
            private readonly InstrumentPostActivity _finalizeAbortPostActivity;

            /// <summary>
            /// Assigned once by StartAbortingAllInstrumentActivities; later calls see it non-null
            /// and return without starting a second task.
            /// </summary>
            private Task<InstrumentActivityState> _abortInstrumentActivitiesTask;

            private List<IInstrumentModuleHandler> Handlers { get; set; }

            private const String _ABORT_COMMAND = "chop";

            private const Int32 _ABORT_TIMEOUT = 5 * 60 * 1000;

            private const String _ABORTRESET_COMMAND = "sequence -q abort.seq";

            private const Int32 _ABORTRESET_TIMEOUT = 5 * 60 * 1000;

            private const String _ABORTWASH_COMMAND = "IF %S{Docked}=True THEN sequence -q abortwash.seq";

            private const Int32 _ABORTWASH_TIMEOUT = 15 * 60 * 1000;

            internal AbortActivity(InstrumentAddress address, IInstrumentRun runner, Boolean wash,
                List<IInstrumentModuleHandler> handlers,
                InstrumentPostActivity finalizeAbortPostActivity,
                UsageHandler usageHandler,
                IExceptionHandler exceptionHandler,
                ILogHandler logHandler)
                : base(InstrumentActivityType.Abort, ActivityRequirements.Online, address, "Abort", runner, exceptionHandler)
            {
                _wash = wash;
                _finalizeAbortPostActivity = finalizeAbortPostActivity;
                Name = Definitions.ActivityNameAbort(wash);
                DisplayName = Definitions.ActivityDisplayNameAbort(wash);
                Logger = logHandler.GetLogger(GetType());
                Information = TagName;
                Handlers = handlers;

                // The default passed to GetUsageTime depends on wash: AbortWithWashTime when
                // washing, AbortTime otherwise.
                var defaultTimes = usageHandler.DefaultTimes;
                EstimatedRuntime = usageHandler.GetUsageTime(Name,
                    wash ? defaultTimes.AbortWithWashTime : defaultTimes.AbortTime);
            }

            /// <summary>
            /// Runs on the thread pool. Every module handler's Abort is called in list order, and
            /// only after all have returned is the abort command sent, using the variant that skips
            /// the state check.
            /// </summary>
            private InstrumentActivityState AbortAllInstrumentActivities()
            {
                foreach (var handler in Handlers)
                {
                    handler.Abort();
                }

                return RunInstrumentCommandWithoutStateCheck(_ABORT_COMMAND, _ABORT_TIMEOUT);
            }

            protected override Boolean CanAbortWhenNotAborting()
            {
                return _isAbortable;
            }

            /// <summary>
            /// Lets a caller begin the module aborts before MainProcedure runs. MainProcedure then
            /// only waits for the same task.
            /// </summary>
            public void StartAbortingAllInstrumentActivities()
            {
                if (_abortInstrumentActivitiesTask != null)
                {
                    return;
                }
                _abortInstrumentActivitiesTask = Task.Run(AbortAllInstrumentActivities);
            }

            public override InstrumentActivityState MainProcedure()
            {
                if (Logger.IsInfoEnabled)
                {
                    Logger.Info(FormattableString.Invariant($"->Abort {nameof(MainProcedure)}"));
                }

                // Starts as Unstarted so the finally block has a value to log even when an
                // exception leaves the try early.
                var state = InstrumentActivityState.Unstarted;

                try
                {

                // Fallback for when no one started the task in advance. It is logged as an error
                // but the abort still proceeds.
                if (_abortInstrumentActivitiesTask == null)
                {
                    Logger.Error("Abort task not started");
                    StartAbortingAllInstrumentActivities();
                }

                // Blocks until the background abort finishes. An exception thrown inside the task
                // surfaces here wrapped in an AggregateException.
                state = _abortInstrumentActivitiesTask.Result;
                // The finalize post-activity is queued asynchronously before the failure check, so
                // it is scheduled whether or not the abort command failed.
                Dispatcher.BeginInvoke(_finalizeAbortPostActivity, this);
                if (state == InstrumentActivityState.Failed)
                {
                    return state;
                }

                // Raising Aborting moves the handler's state to Resetting before the reset command
                // starts.
                OnInstrumentActivityUpdate(
                    InstrumentActivityUpdateReason.Aborting);

                state = RunInstrumentCommand(_ABORTRESET_COMMAND, _ABORTRESET_TIMEOUT);
                // Any result other than Running, or wash being false, is returned as is and the
                // wash command is never sent.
                if (_wash && (state == InstrumentActivityState.Running))
                {
                    // The flag is set before AbortEnabledChanged is raised, so listeners reacting
                    // to that update read the new value. AbortingReset then moves the handler to
                    // Washing.
                    _isAbortable = true;
                    OnInstrumentActivityUpdate(
                        InstrumentActivityUpdateReason.AbortEnabledChanged);
                    OnInstrumentActivityUpdate(
                        InstrumentActivityUpdateReason.AbortingReset);
                    state = RunInstrumentCommand(_ABORTWASH_COMMAND, _ABORTWASH_TIMEOUT);
                }

                return state;
                }
                finally
                {
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info(FormattableString.Invariant($"<-Abort {nameof(MainProcedure)} State={state}"));
                    }
                }
            }
        }

        private void action_InstrumentActivityReady(Object sender,
            InstrumentActivityReadyEventArgs args)
        {
            // Cleared first so EstimatedAbortTime is zero by the time StateChanged fires below.
            _currentAbortActivity = null;
            // Usage completion is logged only for a Ready outcome; failed or aborted runs leave no
            // ready entry.
            if (args.Activity.State == InstrumentActivityState.Ready)
            {
                UsageHandler.LogUsageReady(args.Activity.Name, args.Activity.State);
            }
            State = AbortState.Undefined;
            // Detaches from args.Activity, the same object Abort subscribed to.
            args.Activity.InstrumentActivityStarted -= action_InstrumentActivityStarted;
            args.Activity.InstrumentActivityUpdate -= action_InstrumentActivityUpdate;
            args.Activity.InstrumentActivityReady -= action_InstrumentActivityReady;
        }

        public event EventHandler StateChanged;

        private void OnStateChanged()
        {
            StateChanged?.Invoke(this, new EventArgs());
        }
    }
}
