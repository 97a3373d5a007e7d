using System;
using System.Threading;

namespace Solrato.Platform20.Common.Threading
{
    /// <summary>
    /// Represents a class that can execute an operation at a later time. 
    /// If RequestExecution is called several times, the operation will only be executed once; at a max time of maxDelayTime after first request.
    /// This operation will perform the operation on a background thread.
    /// </summary>
    public class DelayedAction : IDisposable
    {
        private readonly object _threadLock = new object();

        private volatile bool _executionRequested = false;
        private volatile bool _done = false;
        private readonly int _minDelayTime;
        private readonly int _maxDelayTime;
        private Action _executeOperation;

        public DelayedAction(Action executeOperation) : this(executeOperation, 50)
        {
        }

        public DelayedAction(Action executeOperation, int minDelayTime) : this(executeOperation, minDelayTime, int.MaxValue)
        {
        }

        /// <summary>
        /// Delays are in milliseconds. minDelayTime is the quiet period that must pass with no new
        /// request. maxDelayTime caps the total wait from the first request. Example: min 50 and
        /// max 200 with a request every 30 ms runs after about 200 ms.
        /// </summary>
        public DelayedAction(Action executeOperation, int minDelayTime, int maxDelayTime)
        {
            _minDelayTime = minDelayTime;
            _maxDelayTime = maxDelayTime;
        	_executeOperation = executeOperation;

			// A background thread, so it does not keep the process alive on exit.
			var thread = new Thread(DelayeEventWorker) { IsBackground = true, Name = this.GetType().ToString() };
            thread.Start();
        }

        public void RequestExecution()
        {
            lock (_threadLock)
            {
                _executionRequested = true;
            
                // Signal thread
            	Monitor.PulseAll(_threadLock);
            }
        }

        /// <summary>
        /// Sets up a background thread to perform the delayed actions; The first action start a timer that will execute the operation after a certain delay (unless a long 
        /// enough pause has occured since the first call).
        /// </summary>
        private void DelayeEventWorker()
        {
            // The whole loop holds the lock and releases it only inside Monitor.Wait. The
            // operation therefore runs under the lock, and RequestExecution blocks while it runs.
            lock (_threadLock)
            {
                while (!_done)
                {
                    if (_executionRequested)
                    {
                        WaitForTimeToExecution();
                        // A request made during the operation sets the flag again and causes one
                        // more delayed run.
                        _executeOperation();
                    }
                    else
                    {
                        Monitor.Wait(_threadLock);
                    }
                }

                _executeOperation = null;
            }
        }

        private void WaitForTimeToExecution()
        {
            // DateTime.Now is the local clock, so a clock change can shorten or lengthen the
            // maximum delay.
            var endTime = DateTime.Now.AddMilliseconds(_maxDelayTime);
            while (_executionRequested)
            {
                // Clears the flag before waiting. A request arriving during the wait sets it again
                // and restarts the quiet period.
                _executionRequested = false;
                Monitor.Wait(_threadLock, _minDelayTime);

                // Make sure we stop waiting after max time
                if (endTime < DateTime.Now)
                {
                    _executionRequested = false;
                    return;
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Kill thread
                    lock (_threadLock)
                    {
                        // Pulsing wakes the worker so it can see _done. A delay that is already
                        // running still finishes and executes first.
                        _done = true;
                        Monitor.PulseAll(_threadLock);
                    }
                }
                _disposed = true;
            }
        }

        private bool _disposed = false;

        #endregion
    }
}
