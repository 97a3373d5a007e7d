/*
 * Implements an activity that does no instrument work and only reports a state change.
 * StartAsBackgroundThread runs RunActivityRootProcedure on a new background thread. That procedure
 * sets Running and raises the started event with a frozen snapshot. It then switches to the final
 * state given to the constructor, raises the ready event, sets IsReady and signals the ReadyEvent
 * wait handle. Stop and Abort do nothing, and the update and runtime-change events discard their
 * subscribers. Dispose aborts the thread and releases the wait handle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.Activity
{
  public sealed class ImmobilizationCheckpointActivity : IInstrumentActivityInternals
  {
    /// <summary>
    /// The state reported once the procedure finishes; it is whatever the creator passed in and
    /// need not be a success state.
    /// </summary>
    private readonly InstrumentActivityState _finalState;

    #region Events

    public event EventHandler<InstrumentActivityStartedEventArgs> InstrumentActivityStarted;
    public event EventHandler<InstrumentActivityReadyEventArgs> InstrumentActivityReady;
    /// <summary>
    /// The empty add and remove accessors keep no delegate, so subscribing has no effect and this
    /// event is never raised.
    /// </summary>
    public event EventHandler<InstrumentActivityUpdateDuringRunEventArgs> InstrumentActivityUpdate { add { } remove { } }
    public event EventHandler EstimatedRuntimeChanged { add { } remove { } }

    #endregion

    #region IInstrumentActivity properties

    public Guid RequestId { get; set; }
    public InstrumentActivityType ActivityType { get; }
    public string Name { get; }
    public string DisplayName { get; }
    public string Information { get; }
    public Guid ExternalId { get; } // An ID chosen and set from outside this module.
    public InstrumentActivityState State { get; private set; }
    public string StateMessage { get; }
    public IInstrumentActivityError Error { get; }
    public Exception Exception { get; }
    public bool IsAbortable { get; }
    public TimeSpan EstimatedRuntime { get; }
    /// <summary>
    /// A manual-reset handle that starts unsignaled and is set once at the end of the run, after
    /// which it stays signaled. Dispose sets it to null, so ReadyEvent returns null after disposal.
    /// </summary>
    private ManualResetEvent _readyEvent;
    public WaitHandle ReadyEvent { get { return _readyEvent; } }

    #endregion

    // The thread in which the activity's root procedure is running.
    // Implemented according to the requirement that an IInstrumentActivity
    // object must be disposable by aborting a background thread and disposing
    // any WaitHandles that might have been created.
    public Thread BackgroundThread { get; private set; }

    public bool IsReady { get; private set; }
    public ActivityRequirements StartRequirements { get; }

    private readonly InstrumentActivityEventHelper _eventHelper;

    public ImmobilizationCheckpointActivity(Guid requestId, Guid externalId, InstrumentActivityState finalState)
    {
      RequestId = requestId;
      ActivityType = InstrumentActivityType.ImmobilizationCheckpoint;
      Name = ActivityType.ToString();
      DisplayName = "Immobilization checkpoint";
      Information = string.Empty;
      ExternalId = externalId;
      State = InstrumentActivityState.Ready;
      StateMessage = string.Empty;
      Error = null;
      Exception = null;
      IsAbortable = false;
      EstimatedRuntime = TimeSpan.Zero;
      IsReady = false;
      StartRequirements = ActivityRequirements.None;
      _finalState = finalState;
      _readyEvent = new ManualResetEvent(false);
      // Dispatcher.CurrentDispatcher belongs to the thread that runs this constructor, so the
      // events raised later from the background thread go through the dispatcher of the creating
      // thread.
      _eventHelper = new InstrumentActivityEventHelper(Dispatcher.CurrentDispatcher, this);
    }

    /// <summary>
    /// Both arguments are ignored. Each call starts a new thread and replaces the BackgroundThread
    /// reference, so Dispose can only abort the most recent thread.
    /// </summary>
    public void StartAsBackgroundThread(ConnectionState connectionState, ChipState chipState)
    {
      BackgroundThread = new Thread(RunActivityRootProcedure);
      BackgroundThread.IsBackground = true;
      BackgroundThread.Name = string.Format(CultureInfo.InvariantCulture, "InstrumentActivity-{0}", Name);
      BackgroundThread.Start();
    }

    /// <summary>
    /// Always true, whatever the connection and chip state.
    /// </summary>
    public bool CanStart(ConnectionState connectionState, ChipState chipState)
    {
      return true;
    }

    /// <summary>
    /// Does nothing; the work runs only through StartAsBackgroundThread.
    /// </summary>
    public void Start() { }

    public bool CanStop()
    {
      return false;
    }

    public void Stop() { }

    /// <summary>
    /// The order matters. The snapshot is taken after State becomes Running, so started handlers
    /// see Running even though State changes right after. The ready event receives the live object.
    /// IsReady and the wait handle are set only after the ready handlers are called.
    /// </summary>
    public void RunActivityRootProcedure()
    {
      State = InstrumentActivityState.Running;
      var startedEventArgs = new InstrumentActivityStartedEventArgs(InstrumentActivityFrozen.CreateFrozenClone(this));
      OnInstrumentActivityStarted(startedEventArgs);

      State = _finalState;
      OnInstrumentActivityReady(new InstrumentActivityReadyEventArgs(this));
      IsReady = true;
      _readyEvent.Set();
    }

    /// <summary>
    /// A no-op, which matches IsAbortable being false.
    /// </summary>
    public void Abort(IInstrumentActivityInternals abortActivity) { }

    public void SendInstrumentActivityUpdate(InstrumentActivityUpdateReason reason) { }

    #region IDisposable Members

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_readyEvent", Justification = "It is disposed.")]
    public void Dispose()
    {
      // Each field is set to null after it is released, so calling Dispose a second time skips
      // both steps.
      if (BackgroundThread != null)
      {
        BackgroundThread.Abort();
        BackgroundThread = null;
      }
      if (_readyEvent != null)
      {
        _readyEvent.Dispose();
        _readyEvent = null;
      }
    }

    #endregion

    #region Raise events

    /// <summary>
    /// Handlers are invoked through the event helper, which holds the dispatcher captured in the
    /// constructor.
    /// </summary>
    private void OnInstrumentActivityStarted(InstrumentActivityStartedEventArgs args)
    {
      _eventHelper.RaiseOrDispatchEvent(InstrumentActivityStarted, args);
    }

    private void OnInstrumentActivityReady(InstrumentActivityReadyEventArgs args)
    {
      _eventHelper.RaiseOrDispatchEvent(InstrumentActivityReady, args);
    }


    #endregion
  }

}
