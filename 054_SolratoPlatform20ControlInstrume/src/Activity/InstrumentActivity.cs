/*
 * Base for a single piece of instrument work. The work runs either on the calling thread through
 * RunActivityRootProcedure, or on a new background thread through StartAsBackgroundThread, which
 * also records connection and chip states to check against StartRequirements first. The root
 * procedure sets State to Running, raises InstrumentActivityStarted, calls the overridable
 * MainThreadProcedure (which calls Start), maps the final State, raises InstrumentActivityReady
 * and signals ReadyEvent. The typed events go through a helper bound to the dispatcher of the
 * constructing thread, so their handlers run there. Abort requests are queued in an
 * AbortActivityManager that reports back through OnInstrumentActivityUpdate.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using ConnectionState = Solrato.Platform20.Control.Interfaces.Defines.ConnectionState;

namespace Solrato.Platform20.Control.InstrumentManagement.Activity
{
	public class InstrumentActivity : IInstrumentActivityInternals, IDisposable
	{
		#region PreRequisitStates

		private class PreRequisitStates
		{
			public ConnectionState ConnectionState { get; private set; }
			public ChipState ChipState { get; private set; }

			public PreRequisitStates(ConnectionState connectionState, ChipState chipState)
			{
				ConnectionState = connectionState;
				ChipState = chipState;
			}
		}

		#endregion

		private Thread _backgroundThread;
		// Used by StartAsBackgroundThread as it has have connectionState info on the background thread.
		private PreRequisitStates _preRequisits;
		protected ILogger Logger { get; set; }

		/// <summary>
		/// Holds activities queued by Abort; its IsAborting and IsAbortable flags drive IsAbortable
		/// while an abort is under way.
		/// </summary>
		protected AbortActivityManager AbortManager { get; private set; }
		/// <summary>
		/// Starts unsignalled and is set only at the very end of RunActivityRootProcedure, so
		/// anyone waiting on ReadyEvent resumes once the run has fully finished.
		/// </summary>
		private readonly ManualResetEvent _readyEvent = new ManualResetEvent(initialState: false);
		private readonly InstrumentActivityEventHelper _eventHelper;

		#region Events

		public event EventHandler EstimatedRuntimeChanged;
		public event EventHandler<InstrumentActivityStartedEventArgs> InstrumentActivityStarted;
		public event EventHandler<InstrumentActivityUpdateDuringRunEventArgs> InstrumentActivityUpdate;
		public event EventHandler<InstrumentActivityReadyEventArgs> InstrumentActivityReady;

		#endregion

		#region Properties

		public ActivityRequirements StartRequirements { get; protected set; }
		public virtual InstrumentActivityType ActivityType { get; private set; }
		public Thread BackgroundThread { get { return _backgroundThread; } }
		public WaitHandle ReadyEvent { get { return _readyEvent; } }
		public bool IsReady { get; protected set; }

		public Guid RequestId { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		protected InstrumentAddress Address { get; set; }
		public InstrumentActivityState State { get; set; }
		public string StateMessage { get; set; }
		public string Information { get; set; }
		public Guid ExternalId { get; protected set; }

		private TimeSpan _estimatedRuntime;
		public virtual TimeSpan EstimatedRuntime
		{
			get
			{
				return _estimatedRuntime;
			}
			protected set
			{
				// Assigning the same value again does nothing, so repeated assignments raise no
				// duplicate change events.
				if (_estimatedRuntime != value)
				{
                    _estimatedRuntime = value;

					// TimeSpan.MinValue is stored but raises no EstimatedRuntimeChanged, so it
					// acts as "no estimate"; command activities start with it.
					if (_estimatedRuntime != TimeSpan.MinValue)
                    {
						OnEstimatedRuntimeChanged();
                    }
				}
			}
		}

		/// <summary>
		/// Writes the backing field directly, bypassing the setter, so the constructor's initial
		/// estimate raises no EstimatedRuntimeChanged.
		/// </summary>
		protected void SetInitialRuntimeEstimate(TimeSpan initialRuntimeEstimate)
		{
			_estimatedRuntime = initialRuntimeEstimate;
		}

		/// <summary>
		/// Estimate captured when a pause begins; on resume OnPauseStateChanged re-applies it
		/// unless it is TimeSpan.Zero, the value the constructor uses for "nothing saved".
		/// </summary>
		private TimeSpan _estimatedRuntimeAtPause;

		public IInstrumentActivityError Error { get; set; }
		public Exception Exception { get; set; }

		public bool IsAbortable
		{
			get
			{
				// While an abort is in progress the abort manager decides; otherwise the
				// overridable CanAbortWhenNotAborting hook decides, and it returns true in this
				// class.
				return AbortManager.IsAborting ? AbortManager.IsAbortable : CanAbortWhenNotAborting();
			}
		}

		#endregion

		/// <summary>
		/// Hook for subclasses that cannot be aborted at certain times; the base always allows an
		/// abort.
		/// </summary>
		protected virtual bool CanAbortWhenNotAborting()
		{
			return true;
		}

		/// <summary>
		/// Empty in the base; MainThreadProcedure calls it, and subclasses put the actual work
		/// here.
		/// </summary>
		public virtual void Start()
		{

		}

		/// <summary>
		/// Checks the requirement flags in the order Online, Docked, Undocked and stops at the
		/// first mismatch, after setting Error and StateMessage. Example: with Online|Docked and an
		/// offline connection it fails with PreconditionOnlineFailed, and the chip state is never
		/// looked at. With no flags set it returns true.
		/// </summary>
		public virtual bool CanStart(ConnectionState connectionState, ChipState chipState)
		{
			var preConditionOnline = ((StartRequirements & ActivityRequirements.Online) == ActivityRequirements.Online);
			var preConditionChipDocked = ((StartRequirements & ActivityRequirements.Docked) == ActivityRequirements.Docked);
			var preConditionChipUndocked = ((StartRequirements & ActivityRequirements.Undocked) == ActivityRequirements.Undocked);

			// this is to override and avoid the condition error when docked or undocked both a pre-conditions we know the pre-condition for
			// we should really ignore the preconditions for Undocked or Docked
			if (preConditionChipDocked && preConditionChipUndocked)
			{
				preConditionChipDocked = preConditionChipUndocked = false;
			}

			if (preConditionOnline)
			{
				if (connectionState != ConnectionState.Online)
				{
					Error = RunTimeError.CreateActivityError(InstrumentManagerExitCode.PreconditionOnlineFailed);
					StateMessage = "Requires ConnectionState == Online";
					return false;
				}
			}
			if (preConditionChipDocked)
			{
				if (chipState != ChipState.Docked)
				{
					Error = RunTimeError.CreateActivityError(InstrumentManagerExitCode.PreconditionChipDockedFailed);
					StateMessage = "Requires ChipState == Docked";
					return false;
				}
			}
			if (preConditionChipUndocked)
			{
				if (chipState != ChipState.Undocked)
				{
					Error = RunTimeError.CreateActivityError(InstrumentManagerExitCode.PreconditionChipUndockedFailed);
					StateMessage = "Requires ChipState == Undocked";
                    return false;
				}
			}
			return true;
		}

		public virtual void Stop()
		{}

		/// <summary>
		/// Base activities report that they cannot be stopped, and their Stop does nothing unless
		/// overridden.
		/// </summary>
		public virtual bool CanStop()
		{
			return false;
		}

		/// <summary>
		/// Marks this activity Aborting and queues abortActivity with the abort manager;
		/// RunActivityRootProcedure later turns Aborting into Aborted.
		/// </summary>
		public virtual void Abort(IInstrumentActivityInternals abortActivity)
		{
			State = InstrumentActivityState.Aborting;
            AbortManager.AddAbortPendingActivity(abortActivity);
		}

		public void SendInstrumentActivityUpdate(InstrumentActivityUpdateReason reason)
		{
			OnInstrumentActivityUpdate(reason);
		}
		#region Event raise functions

		protected void OnInstrumentActivityStarted(InstrumentActivityStartedEventArgs args)
		{
			_eventHelper.RaiseOrDispatchEvent(InstrumentActivityStarted, args);
		}

		protected virtual void OnInstrumentActivityUpdate(InstrumentActivityUpdateReason reason)
		{
			// if abort is successful then TMM closes the connection and we get this event twice
			// we ignore the later event, the aborted state is overwritten after the activity is run in the
			// finally block on the run activity method
			if ((reason == InstrumentActivityUpdateReason.None) && (State == InstrumentActivityState.Aborting))
			{
				State = InstrumentActivityState.Aborted;
			}

			// An update with reason Aborting marks this activity Failed; the event raised below
			// then carries that State.
			if (reason == InstrumentActivityUpdateReason.Aborting)
			{
				State = InstrumentActivityState.Failed;
			}

			// Delivered synchronously on the constructing thread's dispatcher, so handlers already
			// see the State changes made above.
			_eventHelper.RaiseOrDispatchEvent(InstrumentActivityUpdate, new InstrumentActivityUpdateDuringRunEventArgs(this, reason));
		}

		/// <summary>
		/// Sends a Paused or Resumed update. On resume it also restores the estimate saved at pause
		/// through the EstimatedRuntime setter and sends an EstimatedRuntimeChanged update.
		/// Example: the estimate is 5 min at pause and is set to 3 min while paused; resuming sets
		/// it back to 5 min and raises EstimatedRuntimeChanged.
		/// </summary>
		protected void OnPauseStateChanged(bool paused)
		{
			if (paused)
			{   // save a copy of the curent runtime estimate
				_estimatedRuntimeAtPause = _estimatedRuntime;
			}
			OnInstrumentActivityUpdate(paused ? InstrumentActivityUpdateReason.ProgressCountdownPaused : InstrumentActivityUpdateReason.ProgressCountdownResumed);
			
			if ((!paused) && (_estimatedRuntimeAtPause != TimeSpan.Zero))
			{	// resume so send any changes
				EstimatedRuntime = _estimatedRuntimeAtPause;
				OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.EstimatedRuntimeChanged);
			}
		}

		protected virtual void OnInstrumentActivityReady(InstrumentActivityReadyEventArgs args)
		{
			_eventHelper.RaiseOrDispatchEvent(InstrumentActivityReady, args);
		}

		protected void OnEstimatedRuntimeChanged()
		{
			RaiseEvent(EstimatedRuntimeChanged);
		}

		#endregion

		/// <summary>
		/// Plain EventHandler events are raised directly on the calling thread, unlike the typed
		/// events, which go through the dispatcher helper.
		/// </summary>
		private void RaiseEvent(EventHandler eventItem)
		{
			if (eventItem != null)
				eventItem(this, new EventArgs());
		}

		/// <summary>
		/// Runs the error-reset sequence with a timeout of 60000 and discards the exit code, so a
		/// failed reset goes unnoticed by the caller.
		/// </summary>
		protected static void ResetAfterInstrumentError(IInstrumentRun runner)
		{
			ExitCode exitCode;
			runner.TryRunCommand("sequence -q ErrorReset.seq", 60000, out exitCode);
		}

		/// <summary>
		/// Opens a runner for Address only for this reset and disposes it afterwards.
		/// </summary>
		protected void ResetAfterInstrumentError()
		{
			using (var runner = new InstrumentRun(Address))
			{
				ResetAfterInstrumentError(runner);
			}
		}

		#region Constructor

		/// <summary>
		/// Captures the current thread's dispatcher, so the thread that constructs the activity is
		/// where its typed events will be delivered; State starts as Ready.
		/// </summary>
		internal InstrumentActivity(InstrumentActivityType activityType, ActivityRequirements requirements, InstrumentAddress address, TimeSpan estimatedRuntime)
		{
			RequestId = Guid.NewGuid();
			ActivityType = activityType;
			StartRequirements = requirements;
			Logger = LogManager.Instance.GetLogger(GetType());
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("Creating InstrumentActivity");
			}
			Address = address;
			SetInitialRuntimeEstimate(estimatedRuntime);
			State = InstrumentActivityState.Ready;

			Dispatcher = Dispatcher.CurrentDispatcher;

			_eventHelper = new InstrumentActivityEventHelper(Dispatcher.CurrentDispatcher, this);

			State = InstrumentActivityState.Ready;
			AbortManager = new AbortActivityManager(OnInstrumentActivityUpdate);
			_estimatedRuntimeAtPause = TimeSpan.Zero;
		}

		#endregion

		#region MainThreadProcedure management

		protected Dispatcher Dispatcher { get; }
		/// <summary>
		/// Overridable entry point of the run; the default simply calls Start.
		/// </summary>
		protected virtual void MainThreadProcedure()
		{
			Start();
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void RunActivityRootProcedure()
		{
            State = InstrumentActivityState.Running;
            OnInstrumentActivityStarted(new InstrumentActivityStartedEventArgs(this));

			try
			{
				// _preRequisits will always be null if the activity is Dispatched from the activity queue (runqueue)
				// only for recipe step activities is it not - in the recipe step they preferm the check and log it before they run
				// any activities, so we should no need to worry about putting the aborted activity in the Error state here
				if ((_preRequisits == null) || CanStart(_preRequisits.ConnectionState, _preRequisits.ChipState))
				{
					MainThreadProcedure();
				}
				else
				{
					// Error and StateMessage stay as CanStart set them, and MainThreadProcedure is
					// skipped.
					State = InstrumentActivityState.Failed;
				}
			}
			catch (Exception exception)
			{
				if (State != InstrumentActivityState.Failed)
				{
					Exception = exception;
					Error = new InstrumentActivityError(InstrumentManagerExitCode.ExceptionEndingMethod, exception.Message);
					State = InstrumentActivityState.Failed;
				}
                Logger.Error(exception);
            }
            finally
			{
				// Maps transient states to final ones: Running becomes Ready, Aborting becomes
				// Aborted and Stopping becomes Stopped; Failed and any other state are left as
				// they are.
				if (State == InstrumentActivityState.Running)
				{
					State = InstrumentActivityState.Ready;
				}
				if ((State == InstrumentActivityState.Aborting) || (State == InstrumentActivityState.Aborted))
                {
                    State = InstrumentActivityState.Aborted;
                }

                if (State == InstrumentActivityState.Stopping)
                {
                    State = InstrumentActivityState.Stopped;
                }

                // The Ready event is raised before IsReady and ReadyEvent are set, so waiters on
                // ReadyEvent resume only after the handlers have returned.
                OnInstrumentActivityReady(new InstrumentActivityReadyEventArgs(this));
                IsReady = true;
                _readyEvent.Set();
            }
        }

		/// <summary>
		/// State is set to Running before the thread starts, so callers see Running straight away;
		/// as a background thread it does not keep the process alive.
		/// </summary>
		public void StartAsBackgroundThread(ConnectionState connectionState, ChipState chipState)
		{
			State = InstrumentActivityState.Running;
			_preRequisits = new PreRequisitStates(connectionState, chipState);
			_backgroundThread = new Thread(RunActivityRootProcedure)
			{
				IsBackground = true,
				Name = Name
			};
			_backgroundThread.Start();
		}
		#endregion

		#region IDisposable Members

		~InstrumentActivity()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool _disposed;
		/// <summary>
		/// Waits up to 2000 ms for the background thread to finish and aborts it if it has not.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					var threadAborted = false;
					if (_backgroundThread != null)
					{
						if (!_backgroundThread.Join(2000))
						{
							_backgroundThread.Abort();
							threadAborted = true;
						}
						_backgroundThread = null;
					}
					// Only disposed when disposing, since the finalizer must not touch other
					// managed objects. An aborted thread may still set it in its finally block,
					// so in that case it is left to be finalized.
					if (!threadAborted)
					{
						_readyEvent.Dispose();
					}
				}
				// Set in both paths, so a later Dispose or the finalizer does nothing more.
				_disposed = true;
			}
		}
		#endregion
	}
}
