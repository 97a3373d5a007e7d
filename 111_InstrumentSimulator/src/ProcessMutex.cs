using System;
using System.Threading;

namespace InstrumentSimulator
{
  /// <summary>
  /// Wrapper class for a mutex designed for single process (= simulator instance) signalling in operating system to determine whether the process has already been launched.
  /// Differs from Mutex class so that it allows dispose any time, not only in the thread where the mutex was acquired.
  /// </summary>
  internal class ProcessMutex : IDisposable
  {
    /// <summary>
    /// Host process name
    /// </summary>
    private readonly string _name;

    /// <summary>
    /// Set to make the mutex thread release and exit; Dispose also sets it so a non-background
    /// thread never keeps the process alive.
    /// </summary>
    private ManualResetEvent _release = new ManualResetEvent(false);
    /// <summary>
    /// Lets WaitOne block until the thread has tried the mutex, so IsOwned is final when read.
    /// </summary>
    private ManualResetEvent _started = new ManualResetEvent(false);

    /// <summary>
    /// C# and VB don't provide possibility to release mutex acquired in different thread.
    /// 
    /// The mutex running in its own thread is the main mutex. Whether an instance is the first one, is defined when this mutex is acquired. 
    /// After acquired, the instance holds this mutex until it exits or changes its action to exit or restart.
    /// </summary>
    private Thread _thread;
    private Mutex _pollMutex;

    private bool _threadMutexOwned;
    private bool _pollMutexOwned;

    /// <summary>
    /// Whether one single instance is running.
    /// </summary>
    public bool IsOwned { get => _threadMutexOwned || _pollMutexOwned; }

    public ProcessMutex(string name)
    {
      _name = name;
      // A foreground thread; the process waits for it until _release is set.
      _thread = new Thread(ThreadProcedure) { IsBackground = false, Name = $"mutex: {name}" };
    }

    /// <summary>
    /// Manages the main mutex.
    /// </summary>
    private void ThreadProcedure()
    {
      using (Mutex mutex = new Mutex(false, _name))
      {
        // Zero timeout: the thread only tests whether another instance holds the name, it never
        // waits.
        _threadMutexOwned = mutex.WaitOne(0, false);
        _started.Set();

        if (_threadMutexOwned)
        {
          _release.WaitOne();
          // Released on the same thread that acquired it, as a Mutex requires.
          mutex.ReleaseMutex();
          _threadMutexOwned = false;
        }
      }
     }

    public bool WaitOne()
    {
      _thread.Start();
      _started.WaitOne();

      return IsOwned;
    }

    /// <summary>
    /// Used after asking a running instance to exit; each call waits up to timeout milliseconds for
    /// the mutex to become free.
    /// </summary>
    public bool PollWait(int timeout)
    {
      if (IsOwned)
        return true;

      if (_pollMutex == null)
        _pollMutex = new Mutex(false, _name);

      // The thread that calls this method must also call ReleaseMutex, since this mutex is owned
      // by that thread.
      _pollMutexOwned = _pollMutex.WaitOne(timeout, true);
      return IsOwned;
    }

    public void ReleaseMutex()
    {
      if (IsOwned)
        _release.Set();

      if (_pollMutexOwned)
      {
        // Cleared before the release so IsOwned is false even if ReleaseMutex throws.
        _pollMutexOwned = false;
        _pollMutex.ReleaseMutex();
      }
    }

    #region IDisposable Members

    public void Dispose()
    {
      ReleaseMutex();
      _release.Set();
      _started.Dispose();
      _pollMutex?.Dispose();
    }

    #endregion
  }
}
