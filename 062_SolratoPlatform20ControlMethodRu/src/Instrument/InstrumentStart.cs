/*
 * Runs commands on an instrument link that it connects at construction and owns until Dispose
 * kills any running command and releases it. QueueOrStartCommand refuses new commands once a queue
 * attempt has thrown. While checking is on, it also refuses them after the link's last exit code
 * is an error. The caught exception is stored and WaitUntilReady reports it as an exit code. Reset
 * clears the stored exception and skips the exit-code check for the next command only, because
 * queuing turns checking back on.
 */
using Solrato.InstrumentCommunication;
using System;
using System.Diagnostics.CodeAnalysis;
namespace Solrato.Platform20.Control.MethodRun.Instrument
{
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
  internal class InstrumentStart : IInstrumentStart, IDisposable
  {
    private InstrumentLink _link;
    private InstrumentCommunicationException _pendingException;
    private bool _checkLastExitCode = true;
    public InstrumentStart(InstrumentAddress address)
    {
      this._link = new InstrumentLink();
      this._link.Connect(address);
    }
    public bool IsRunning
    {
      get
      {
        return this._link.IsBusy;
      }
    }
    public void QueueOrStartCommand(string commandLine)
    {
      if (this._pendingException != null)
        return;
      if (this._checkLastExitCode && this._link.LastExitCode.IsError)
        return;
      this._checkLastExitCode = true;
      try
      {
        this._link.QueueCommand(commandLine);
      }
      catch (InstrumentCommunicationException ex)
      {
        this._pendingException = ex;
      }
    }
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "Solrato.InstrumentCommunication.ExitCode.#ctor(System.UInt16,System.UInt32)")]
    public ExitCode WaitUntilReady(int timeoutMilliseconds)
    {
      if (this._pendingException != null)
        return this._pendingException.ToExitCode();
      // After Reset, with nothing queued and the link idle, reports no error instead of waiting.
      if (!this._checkLastExitCode && !this._link.IsBusy)
        return ExitCode.NoError;
      return this._link.ReadyWaitHandle.WaitOne(timeoutMilliseconds) ? this._link.LastExitCode : new ExitCode(65001, 25U);
    }
    public void Kill()
    {
      this._link.KillCommand();
    }
    public void Reset()
    {
      this._pendingException = null;
      this._checkLastExitCode = false;
    }
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public void Dispose()
    {
      if (this._link == null)
        return;
      this._link.KillCommand();
      this._link.Dispose();
      this._link = null;
    }
  }
}
