/*
 * Wraps an instrument link, runs a command line on it and turns each "key=value" output line into
 * a call to a registered per-key handler and a KeyValueUpdate event, while a bare "Go" line raises
 * GoReceived. The constructor subscribes to the link's connection, output and ready events and
 * connects at once, so callbacks can begin before the caller registers handlers. StartWhenOnline
 * stores a command that the connection handler starts once the link reports ready. The Go flag is
 * cleared on ready and on a non-busy Start, and it tags every later update. Public calls and link
 * callbacks lock on the instance, and Dispose detaches and drops the link, which is what
 * IsDisposed checks.
 */
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;
namespace Solrato.Platform20.Control.MethodRun.Instrument
{
  public class InstrumentKeyValueMonitor : IInstrumentKeyValueMonitor, IDisposable
  {
    /// <summary>
    /// Null once disposed; IsDisposed and CheckIfDisposed depend on this.
    /// </summary>
    private InstrumentLink _link;
    private bool _gotOnline;
    /// <summary>
    /// Set when a Go line arrives and passed with each key/value update, so listeners can tell
    /// values sent after Go from those sent before.
    /// </summary>
    private bool _goReceived;
    /// <summary>
    /// Command to start when the link comes online; Kill clears it, so a later ready connection
    /// does not restart it.
    /// </summary>
    private string _startWhenOnline;
    /// <summary>
    /// Keys match ignoring case, so "Temp" and "TEMP" share one handler, and Add throws when a
    /// second handler is registered for the same key in either case.
    /// </summary>
    private Dictionary<string, Action<string>> _lookupTable = new Dictionary<string, Action<string>>(StringComparer.OrdinalIgnoreCase);
    private static readonly char[] _equalArray = new char[1]{ '=' };
    protected string CommandLine { get; set; }
    public event EventHandler<ReadyEventArgs> Ready;
    public event EventHandler<System.EventArgs> GoReceived;
    public event EventHandler<KeyValueUpdateEventArgs> KeyValueUpdate;
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public InstrumentKeyValueMonitor(InstrumentAddress address, Dispatcher useEventDispatcher)
    {
      // Without a dispatcher the link is built with its default constructor; otherwise the
      // dispatcher is handed to the link.
      if (useEventDispatcher == null)
        this._link = new InstrumentLink();
      else
        this._link = new InstrumentLink(useEventDispatcher);
      this._link.ConnectionStateChanged += new ConnectionStateChangedEventHandler(this._link_ConnectionStateChanged);
      this._link.Output += new OutputEventHandler(this._link_Output);
      this._link.Ready += new ReadyEventHandler(this._link_Ready);
      this._link.Connect(address);
    }
    public InstrumentKeyValueMonitor(InstrumentAddress address)
      : this(address, null)
    {
    }
    ~InstrumentKeyValueMonitor()
    {
      this.Dispose(false);
    }
    private void CheckIfDisposed()
    {
      if (this.IsDisposed)
        throw new ObjectDisposedException("InstrumentKeyValueMonitor");
    }
    public void Start(string commandLine)
    {
      lock (this)
      {
        this.CheckIfDisposed();
        // The Go flag resets only when no command is running, so a command queued behind a busy
        // one keeps the current Go state.
        if (!this._link.IsBusy)
          this._goReceived = false;
        this._link.QueueCommand(commandLine);
        this.CommandLine = commandLine;
      }
    }
    public void StartWhenOnline(string commandLine)
    {
      lock (this)
      {
        this.CommandLine = commandLine;
        this._startWhenOnline = commandLine;
        // Starts at once only when the link is online and a ready connection event has been seen;
        // otherwise the connection handler starts the stored command when ready arrives.
        if (this._link.ConnectionState != ConnectionState.Online || !this._gotOnline)
          return;
        this.Start(commandLine);
      }
    }
    public void Kill()
    {
      lock (this)
      {
        this.CheckIfDisposed();
        this._link.KillCommand();
        this._startWhenOnline = null;
      }
    }
    public void AddKeyHandler(string key, Action<string> valueChangedHandler)
    {
      lock (this)
      {
        this.CheckIfDisposed();
        this._lookupTable.Add(key, valueChangedHandler);
      }
    }
    private void _link_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
    {
      lock (this)
      {
        if (this.IsDisposed)
          return;
        // Tracks the latest ready state, which gates the immediate start in StartWhenOnline.
        this._gotOnline = e.Ready;
        if (!e.Ready || string.IsNullOrWhiteSpace(this._startWhenOnline))
          return;
        this.Start(this._startWhenOnline);
      }
    }
    private void _link_Output(object sender, OutputEventArgs e)
    {
      lock (this)
      {
        // Splits at the first '=' only, so "a=b=c" gives key "a" and value "b=c"; a line without
        // '=' is checked for Go and otherwise ignored.
        string[] strArray = e.Text.Split(_equalArray, 2);
        if (strArray.Length != 2)
        {
          if (!e.Text.Equals("Go", StringComparison.OrdinalIgnoreCase))
            return;
          this.OnGoReceived();
        }
        else
        {
          Action<string> action;
          // The per-key handler runs before the general event, and keys without a handler still
          // raise KeyValueUpdate.
          if (this._lookupTable.TryGetValue(strArray[0], out action))
            action(strArray[1]);
          this.OnKeyValueReceived(strArray[0], strArray[1]);
        }
      }
    }
    protected void OnGoReceived()
    {
      this._goReceived = true;
      EventHandler<System.EventArgs> goReceived = this.GoReceived;
      if (goReceived == null)
        return;
      goReceived(this, System.EventArgs.Empty);
    }
    protected virtual void OnKeyValueReceived(string key, string value)
    {
      EventHandler<KeyValueUpdateEventArgs> keyValueUpdate = this.KeyValueUpdate;
      if (keyValueUpdate == null)
        return;
      keyValueUpdate(this, new KeyValueUpdateEventArgs(key, value, this._goReceived));
    }
    private void _link_Ready(object sender, ReadyEventArgs e)
    {
      lock (this)
      {
        // Clearing the flag before forwarding Ready marks the next run's values as pre-Go until a
        // new Go line arrives.
        this._goReceived = false;
        EventHandler<ReadyEventArgs> ready = this.Ready;
        if (ready == null)
            return;
        ready(this, e);
      }
    }
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "Solrato.InstrumentCommunication.ExitCode.#ctor(System.UInt16,System.UInt32)")]
    public ExitCode WaitUntilOnline(int timeoutMilliseconds)
    {
      lock (this)
      {
        this.CheckIfDisposed();
        // Returns the link's failure exit code once online or failure is signalled, or a fixed
        // exit code when the wait times out.
        return !this._link.OnlineOrFailureWaitHandle.WaitOne(timeoutMilliseconds) ? new ExitCode(65000, 202U) : this._link.ConnectionData.FailureExitCode;
      }
    }
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "Solrato.InstrumentCommunication.ExitCode.#ctor(System.UInt16,System.UInt32)")]
    public ExitCode WaitUntilReady(int timeoutMilliseconds)
    {
      lock (this)
      {
        this.CheckIfDisposed();
        return !this._link.ReadyWaitHandle.WaitOne(timeoutMilliseconds) ? new ExitCode(65000, 202U) : this._link.LastExitCode;
      }
    }
    internal void Disconnect()
    {
      this._link.Disconnect();
    }
    internal void Connect(InstrumentAddress address)
    {
      this._link.Connect(address);
    }
    protected bool IsDisposed
    {
      get
      {
        return this._link == null;
      }
    }
    [SuppressMessage("Microsoft.Usage", "CA2213:Disposable fields should be disposed")]
    protected virtual void Dispose(bool disposing)
    {
      lock (this)
      {
        // Repeated Dispose calls return here, and the finalizer path (disposing false) leaves the
        // link untouched.
        if (this.IsDisposed)
          return;
        if (disposing)
        {
          this._link.ConnectionStateChanged -= new ConnectionStateChangedEventHandler(this._link_ConnectionStateChanged);
          this._link.Output -= new OutputEventHandler(this._link_Output);
          this._link.Ready -= new ReadyEventHandler(this._link_Ready);
          this._link.Dispose();
          this._link = null;
          this._lookupTable.Clear();
        }
      }
    }
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
