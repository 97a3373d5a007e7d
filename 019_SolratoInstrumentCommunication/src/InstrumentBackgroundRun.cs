using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;
using Solrato.InstrumentCommunication.Catchers;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.Requests;
using Solrato.InstrumentCommunication.SynchronizedReceiver;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication
{
   /// <summary>
   /// Provides handling of instrument commands received "at the background", in order to make applications
   /// more responsive while waiting for instrument networking and instrument operation to finish.
   /// 
   /// One instance manages a connection from the user application to an instrument.
   /// You can manage two or more instruments at the same time by using multiple instances of this class.
   /// Results are delivered through callbacks or tasks, optionally synchronized onto a given dispatcher.
   /// </summary>
   public class InstrumentBackgroundRun : IInstrumentBackgroundRun, IDisposable, IPacketReceiver, IActionInvoker
   {
      /// <summary>
      /// Null after Dispose; CheckIfDisposed and IPacketReceiver.IsDisposed both rely on this.
      /// </summary>
      LowLevelLink _link;


      /// <summary>
      /// Set to a private receiver queue if replies are not synchronized via the connection specific queue.
      /// </summary>
      ISynchronizedPacketReceiverQueue _myPrivateQueue;


      DebugOrigin _createdBy;


      /// <summary>
      /// Set to non-null if the user application wants the callback-invocations to be synchronized with this specific dispatcher.
      /// </summary>
      Dispatcher _dispatcher;

      /// <summary>
      /// Always exists
      /// </summary>
      public DebugOrigin DebugOrigin => this._createdBy;


      /// <summary>
      /// Only one waiter may be pending at a time. It is set back to null before the result is
      /// delivered, so a continuation can start a new wait.
      /// </summary>
      TaskCompletionSource<ConnectionState> _connectionStateChangedCompletionSource;
      bool _waitForOnlineOrFailureOnly;


      /// <summary>
      /// Gets if the instance is in a state where it cannot start another command
      /// due to an existing background command is running.
      /// </summary>
      public bool IsBusy { get { return _responseCatcher != null; } }


      /// <summary>
      /// Set to non null between the start of a command and the arrival of its final response.
      /// </summary>
      IResponseCatcher _responseCatcher;


      Action<ConnectionState> _connectionStateChangedCallback;


      /// <summary>
      /// Holds a clone of the ConnectionData owned by the link object.
      /// </summary>
      public ConnectionData ConnectionData { get; private set; }


#region Public interface

      /// <summary>
      /// Initialize a run, which connects to the instrument using the connection specific receiver queue.
      /// </summary>
      /// <param name="address">Address to local or network instrument/simulator</param>
      public InstrumentBackgroundRun(InstrumentAddress address, [CallerFilePath] string sourceFile = "", [CallerLineNumber] int sourceLine = 0)
      {
         // Records the caller's file and line to identify which code created this connection.
         this._createdBy = new DebugOrigin(sourceFile, sourceLine);
         ISynchronizedPacketReceiverQueue queue = ConnectionSpecificReceiverQueue.Default;
         _link = InstrumentCommunicationManager.Instance.Connect(address, this, queue, this._createdBy);
         // A clone, so this instance's view changes only when HandleConnectionStateChanged
         // replaces it.
         this.ConnectionData = _link.ConnectionData.Clone();
      }


      /// <summary>
      /// Initialize an instrument run, which might use a private receiver queue and a dispatcher, if specified.
      /// </summary>
      /// <param name="address">Address to connect to</param>
      /// <param name="synchronizedReplies">Use the connection specific receiver queue, otherwise a private queue</param>
      /// <param name="useDispatcher">Call delegates synchronized onto this dispatcher (unless null)</param>
      public InstrumentBackgroundRun(InstrumentAddress address, bool synchronizedReplies, Dispatcher useDispatcher, [CallerFilePath] string sourceFile = "", [CallerLineNumber] int sourceLine = 0)
      {
         this._createdBy = new DebugOrigin(sourceFile, sourceLine);
         // Private queue: DoAsyncSetResult completes tasks directly, and DebugGetRelayInformation
         // needs this queue, which is null with the shared queue.
         ISynchronizedPacketReceiverQueue myReceiverQueue = synchronizedReplies
            ? ConnectionSpecificReceiverQueue.Default
            : (_myPrivateQueue = new SynchronizedPacketReceiverQueue());
         _dispatcher = useDispatcher;
         _link = InstrumentCommunicationManager.Instance.Connect(address, this, myReceiverQueue, this._createdBy);
         this.ConnectionData = _link.ConnectionData.Clone();
      }


      void CheckIfDisposed()
      {
         if (_link == null)
         {
            throw new ObjectDisposedException("InstrumentRun");
         }
      }


      void CheckIfPossibleToStart()
      {
         CheckIfDisposed();
         if (_responseCatcher != null)
         {
            throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.BackgroundCommandAlreadyRunning);
         }
      }


      /// <summary>
      /// Returns a task that completes when the connection state changes.
      /// </summary>
      /// <returns>The state command completion task</returns>
      public Task<ConnectionState> WaitForConnectionStateChangeAsync(bool waitForOnlineOrFailureOnly)
      {
         CheckIfDisposed();

         // A second waiter is rejected rather than replacing the first, so the pending task is
         // never lost.
         if (_connectionStateChangedCompletionSource != null)
            throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.AsyncMethodBusy);

         _waitForOnlineOrFailureOnly = waitForOnlineOrFailureOnly;
         _connectionStateChangedCompletionSource = new TaskCompletionSource<ConnectionState>();
         var retTask = _connectionStateChangedCompletionSource;

         if (waitForOnlineOrFailureOnly)
         {
            // If Online or Failure has already been reached, the task completes now, because no
            // further change may come. The source is cleared first so a new wait can be started.
            if (this.ConnectionData.State == ConnectionState.Online || this.ConnectionData.State == ConnectionState.Failure)
            {
               _connectionStateChangedCompletionSource = null;
               DoAsyncSetResult(retTask, this.ConnectionData.State);
            }
         }
         return retTask.Task;
      }


      /// <summary>
      /// Returns a task that contains the command output.
      /// </summary>
      /// <returns>The command task</returns>
      public Task<CommandResult> StartAsync(string commandLine)
      {
         CheckIfPossibleToStart();
         var catcher = new AsyncCommandResponseCatcher(this);

         try
         {
            // The catcher is registered before the command is queued, so a reply that arrives at
            // once finds it.
            _responseCatcher = catcher;
            _link.QueueCommand(commandLine);
            return catcher.Task;
         } catch (InstrumentCommunicationException tex)
         {
            _responseCatcher = null;
            // A communication failure becomes a completed task with an exit code instead of an
            // exception. Any other exception cancels the task and is rethrown.
            catcher.ReceiveExitCode(tex.ToExitCodeFavourConnectionLost());
            return catcher.Task;
         } catch (System.Exception)
         {
            _responseCatcher = null;
            catcher.CancelTask();
            throw;
         }
      }


      /// <summary>
      /// Installs a connection state monitor which receives connection state changes, even if they happen outside of a command response.
      /// </summary>
      /// <param name="stateChangeCallback">Method to call on connection state changes, or null to remove existing monitor.</param>
      public void InstallConnectionStateMonitor(Action<ConnectionState> stateChangeCallback)
      {
         CheckIfDisposed();
         _connectionStateChangedCallback = stateChangeCallback;
         if (stateChangeCallback != null)
         {
            // Relies on the ordering of ConnectionState: states from Online upward are reported to
            // the new monitor at once, so it does not miss a state reached earlier.
            if (this.ConnectionData.State >= ConnectionState.Online)
            {
               this.DoInvoke(stateChangeCallback, this.ConnectionData.State); // after callback has been installed
            }
         }
      }


      /// <summary>
      /// Starts any command on the instrument.
      /// Returns directly to the callee.
      /// Uses a delegate to return back output, and a delegate after instrument has finished.
      /// outputHandler receives the command output from the instrument,
      /// readyHandler receives the final command result from the instrument.
      /// </summary>
      public void Start(string commandLine, Action<string> outputHandler, Action<ExitCode> readyHandler)
      {
         CheckIfPossibleToStart();
         try
         {
            _responseCatcher = new CommandOutputResponseCatcher(this, outputHandler, readyHandler);
            _link.QueueCommand(commandLine);
         } catch (System.Exception)
         {
            _responseCatcher = null;
            throw;
         }
      }


      /// <summary>
      /// Similar as start, but only calls back when the command has finished, with the output and the final command result.
      /// </summary>
      public void Start(string commandLine, Action<CommandResult> readyHandler)
      {
         CheckIfPossibleToStart();
         try
         {
            _responseCatcher = new CommandReadyOnlyResponseCatcher(this, readyHandler);
            _link.QueueCommand(commandLine);
         } catch (System.Exception)
         {
            _responseCatcher = null;
            throw;
         }
      }


      /// <summary>
      /// Uploads a text file from the instrument and returns its content as a task result.
      /// </summary>
      /// <param name="fileName">File to read</param>
      public Task<string> UploadTextFileFromInstrumentAsync(string fileName)
      {
         CheckIfPossibleToStart();
         var catcher = new AsyncUploadTextFileResponseCatcher(this);

         try
         {
            // As in StartAsync, the catcher is registered before the request is queued, so a reply
            // that arrives at once finds it.
            var request = new UploadFileRequest(fileName, "<string>", false, catcher.Writer, false);
            _responseCatcher = catcher;
            _link.QueueRequest(request);
            return catcher.Task;
         } catch (InstrumentCommunicationException cex)
         {
            _responseCatcher = null;
            catcher.ReceiveExitCode(cex.ToExitCodeFavourConnectionLost());
            return catcher.Task;
         } catch (System.Exception)
         {
            // Only this path disposes the catcher; the communication-failure path above leaves it
            // alive to deliver the exit code.
            catcher.Dispose();
            _responseCatcher = null;
            catcher.CancelTask();
            throw;
         }
      }


      /// <summary>
      /// Downloads a text file content into an instrument file and returns a task that completes when the transfer is done.
      /// </summary>
      /// <param name="fileContent">File data to download</param>
      /// <param name="instrumentFileName">File name to create on instrument</param>
      public Task DownloadTextFileToInstrumentAsync(string fileContent, string instrumentFileName)
      {
         CheckIfPossibleToStart();
         var catcher = new AsyncVoidResponseCatcher(this);

         try
         {
            var request = new DownloadFileRequest(fileContent, instrumentFileName);
            _responseCatcher = catcher;
            _link.QueueRequest(request);
            return catcher.Task;
         } catch (InstrumentCommunicationException cex)
         {
            _responseCatcher = null;
            catcher.ReceiveExitCode(cex.ToExitCodeFavourConnectionLost());
            return catcher.Task;
         } catch (System.Exception)
         {
            _responseCatcher = null;
            catcher.CancelTask();
            throw;
         }
      }


      /// <summary>
      /// Kills the current command. WARNING: Depending on the command, this may bring the system into an ill state!
      /// The killed command will receive an asynchronous response.
      /// </summary>
      public void KillCommand()
      {
         // Does nothing after Dispose. The killed command still ends through HandleReady.
         _link?.KillRequest();
      }


#endregion


#region IPacketReceiver members

      bool IPacketReceiver.IsDisposed => _link == null;


      void IPacketReceiver.HandleOutput(string line)
      {
         _responseCatcher?.ReceiveOutput(line);
      }


      void IPacketReceiver.HandleBinaryOutput(int id, byte[] data)
      {

      }


      void DoInvoke<T>(Action<T> callback, T argument)
      {
         if (callback == null)
         {
            return;
         }

         // With no dispatcher, the callback runs synchronously on the thread that delivers the
         // packet. With one, it is queued asynchronously and may run after later events.
         if (_dispatcher == null)
         {
            callback(argument);
         } else
         {
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, callback, argument);
         }
      }


      void IActionInvoker.InvokeAction<T>(Action<T> callback, T argument)
      {
         DoInvoke(callback, argument);
      }


      void DoAsyncSetResult<T>(TaskCompletionSource<T> completionSource, T result)
      {
         // With the shared queue, SetResult is moved off the calling thread so that continuations
         // do not run inline on the receive path.
         if (_myPrivateQueue == null)
         {
            if (_dispatcher == null)
            {
               // not using any dispatcher, set the result on a separate task
               Task.Factory.StartNew(() => completionSource.SetResult(result));
            }
            else
            {
               // using a dispatcher, so use that dispatcher to guarantee proper UI threading
               _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => completionSource.SetResult(result)));
            }
         }
         else
         {
            // using a private receiver queue - set the result directly
            completionSource.SetResult(result);
         }
      }


      void IActionInvoker.SetAsyncResult<T>(TaskCompletionSource<T> completionSource, T result)
      {
         DoAsyncSetResult(completionSource, result);
      }


      void IPacketReceiver.HandleReady(bool directCall, ExitCode exitCode)
      {
         // The catcher field is cleared before notifying, so IsBusy is false and a ready handler
         // can start the next command at once.
         var rad = _responseCatcher;
         _responseCatcher = null;
         rad?.ReceiveExitCode(exitCode);
      }


      void IPacketReceiver.HandleConnectionStateChanged(bool directCall, ConnectionStateChangedEventArgs e)
      {
         // The data is cloned so that later changes made by the link do not alter the snapshot
         // seen by this instance.
         this.ConnectionData = e.ConnectionData.Clone();

         if (_connectionStateChangedCompletionSource != null)
         {
            bool directive = false;
            // In "online or failure only" mode, intermediate states leave the wait pending. In the
            // other mode, any change completes it.
            if (_waitForOnlineOrFailureOnly)
            {
               if (e.State == ConnectionState.Online || e.State == ConnectionState.Failure)
                  directive = true;
            }
            else
            {
               directive = true;
            }

            if (directive)
            {
               var retTask = _connectionStateChangedCompletionSource;
               _connectionStateChangedCompletionSource = null;
               DoAsyncSetResult(retTask, e.State);
            }
         }

         // Copied to a local so that a concurrent InstallConnectionStateMonitor(null) cannot null
         // the field between the check and the invoke.
         var cb = _connectionStateChangedCallback;
         if (cb != null)
         {
            DoInvoke(cb, e.State);
         }
      }
      #endregion

#region Instrument catcher for debug or test

      public string DebugGetRelayInformation() => _myPrivateQueue.RelayLogger.DebugGetRelayInformation();


      string _debugLastCommandLine = "";


      /// <summary>
      /// While connected, reads the link's last command line and caches it, so after Dispose the
      /// cached value is still shown, marked as disposed.
      /// </summary>
      public string DebugLastCommandLine => this._link is LowLevelLink l ? _debugLastCommandLine = l.DebugLastCommandLine : _debugLastCommandLine + " (disposed)";

#endregion

#region IDisposable Members


      /// <summary>
      /// Invalidates the run and releases the connection.
      /// </summary>
      public void Dispose()
      {
         // Repeated Dispose calls do nothing. Pending state waiters are dropped without being
         // completed.
         if (_link == null) return;
         _link?.Disconnect();
         _link?.Dispose();

         _connectionStateChangedCompletionSource = null;
         _connectionStateChangedCallback = null;
         _link = null;
         _myPrivateQueue?.Dispose();
         _myPrivateQueue = null;

         System.GC.SuppressFinalize(this);
      }


#endregion
   }
}
