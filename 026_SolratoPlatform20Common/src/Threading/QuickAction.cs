using System;
using System.Collections.Generic;
using System.Threading;

namespace Solrato.Platform20.Common.Threading
{
    /// <summary>
    /// Represents a class that can perform an operation, that should be done as fast as possible. This operation will perform the quick action on a background thread.
    /// </summary>
    public class QuickAction : IDisposable
    {
        private readonly object _threadLock = new object();

        private volatile bool _executionRequested = false;
        private volatile bool _done = false;
        private Action _executeOperation;

        public QuickAction(Action executeOperation)
        {
            _executeOperation = executeOperation;

            var actionThread = new Thread(PerformWork) { IsBackground = true, Name = this.GetType().ToString() };
            actionThread.Start();
        }

        /// <summary>
        /// Sets up a background thread to perform the actions; The actions will be performed immediatly.
        /// </summary>
        private void PerformWork()
        {
            // Each work item is either a wait or the operation, so this thread alternates between
            // blocking and executing.
            foreach (var workItem in WorkItems())
            {
                workItem();
            }
        }

        /// <summary>
        /// Lets the background action know that it should perform the action
        /// </summary>
        public void RequestExecution()
        {
            // Setting the flag under the lock pairs with the check in WaitForRequest, so a pulse
            // cannot be lost between the check and Monitor.Wait.
            lock (_threadLock)
            {
                _executionRequested = true;
                // Signal action thread
                Monitor.PulseAll(_threadLock);
            }
        }

        private IEnumerable<Action> WorkItems()
        {
            while (!_done)
            {
                // The default item is a wait. It is replaced by the operation only when a request
                // is pending, and the request is cleared under the lock.
                Action action = WaitForRequest;
                lock (_threadLock)
                {
                    if (_done)
                    {
                        yield break;
                    }
                    if (_executionRequested)
                    {
                        _executionRequested = false;
                        action = _executeOperation;
                    }
                }
                // The item runs outside the lock, so RequestExecution is not blocked while the
                // operation executes.
                yield return action;
            }
        }

        private void WaitForRequest()
        {
            lock (_threadLock)
            {
                // Returns without waiting if a request or dispose arrived after WorkItems released
                // the lock, because that pulse has already happened.
                if (_executionRequested || _done)
                {
                    return;
                }

                Monitor.Wait(_threadLock);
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
                        // The operation is cleared under the lock. WorkItems checks _done under
                        // the same lock, so it never hands out a null operation.
                        _done = true;
                        _executeOperation = null;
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
