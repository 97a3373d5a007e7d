using System;
using System.Threading;

namespace Solrato.Platform20.Common.Concurrency
{
    /// <summary>
    /// A reader/writer lock implementation that works across application domains and processes.
    /// </summary>
    public sealed class InterProcessReaderWriterLock : IDisposable
    {
        private const string MutexPostfix = "MultiProcessReaderWriterLock_Mutex{1062DFE2-1325-4835-B72A-34B138D6E9B2}";
        private const string MultiProcessBarrierPostfix = "MultiProcessReaderWriterLockReader_Barrier{1062DFE2-1325-4835-B72A-34B138D6E9B2}";

        private Mutex _mutex;
        private InterProcessBarrier _readerLock;

        private volatile int _writerLocks;
        private volatile int _readerLocks;

        /// <summary>
        /// Gets whether this instance currently holds a writer lock.
        /// </summary>
        public bool HoldsWriterLock
        {
            get
            {
                return _writerLocks > 0;
            }
        }

        /// <summary>
        /// Gets whether this instance currently holds a reader lock.
        /// </summary>
        public bool HoldsReaderLock
        {
            get
            {
                return _readerLocks > 0;
            }
        }

        /// <summary>
        /// Intialize an InterProcessReaderWriterLock with the given identifier.
        /// </summary>
        /// <param name="name">An identifier used to intialize an InterProcessBarrier instance.</param>
        public InterProcessReaderWriterLock(string name)
        {
            // The mutex is owned by one thread, so the writer's acquire and release must run on
            // the same thread.
            _mutex = new Mutex(false, name + MutexPostfix);
            _readerLock = new InterProcessBarrier(0, name + MultiProcessBarrierPostfix);
        }

        /// <summary>
        /// Request a lock on the resource shared with other readers and writers.
        /// </summary>
        /// <param name="timeout">The maximum time-span to wait before giving up on the lock.</param>
        /// <returns>True if the lock was obtained in time; false if it timed out.</returns>
        public bool AcquireReaderLock(TimeSpan timeout)
        {
            if (!_mutex.WaitOne(timeout))
            {
                return false;
            }

            try
            {
                // Taking the mutex first means a reader cannot join while a writer holds the
                // mutex. The writer therefore sees a stable reader count.
                _readerLock.AddParticipant();
                Interlocked.Increment(ref _readerLocks);
                return true;

            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        //HC006
        /// <summary>
        /// Request a lock on the resource shared with other readers and writers.
        /// This method ensures that all readers have left the resource protected by this instance.
        /// </summary>
        /// <param name="timeout">The maximum time-span to wait before giving up on the lock.</param>
        /// <returns>True if the lock was obtained in time; false if it timed out.</returns>
        public bool AcquireWriterLock(TimeSpan timeout)
        {
            if (!_mutex.WaitOne(timeout))
            {
                return false;
            }

            try
            {
                // The same timeout is applied again here, so the total wait can last up to twice
                // the timeout.
                if (!_readerLock.Wait(timeout))
                {
                    _mutex.ReleaseMutex();
                    return false;
                }
            }
            catch
            {
                // Important! Otherwise the mutex will be forever lost.
                _mutex.ReleaseMutex();
                throw;
            }

            // The mutex stays held after return and is released only by ReleaseWriterLock, which
            // blocks new readers until then.
            Interlocked.CompareExchange(ref _writerLocks, 1, 0);

            // Prevents re-ordering of the memory accesses that follow.
            Interlocked.MemoryBarrier();
            
            return true;
        }

        /// <summary>
        /// Release a reader lock, making it available to another thread or process.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if this instance does not hold a reader lock.</exception>
        public void ReleaseReaderLock()
        {
            if (!HoldsReaderLock)
            {
                throw new InvalidOperationException("You do not hold this lock.");
            }

            Interlocked.Decrement(ref _readerLocks);
            _readerLock.Signal();
        }

        /// <summary>
        /// Release a writer lock, making it available to another thread or process.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if this instance does not hold a writer lock.</exception>
        public void ReleaseWriterLock()
        {
            if (!HoldsWriterLock)
            {
                throw new InvalidOperationException("You do not hold this lock.");
            }

            Interlocked.CompareExchange(ref _writerLocks, 0, 1);
            _mutex.ReleaseMutex();
        }

        /// <summary>
        /// Releases all locks.
        /// </summary>
        public void ReleaseAllLocks()
        {
            if (HoldsWriterLock)
            {
                ReleaseWriterLock();
            }
            if (HoldsReaderLock)
            {
                // Releases the whole reader burden of this instance at once, so the barrier does
                // not wait on readers that will never signal.
                _readerLock.Signal(_readerLocks);
                _readerLocks = 0;
            }
        }

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _mutex.Dispose();
                    _readerLock.Dispose();
                }

                // Counts are cleared, but nothing held is released on the shared objects;
                // ReleaseAllLocks is needed first.
                _readerLocks = 0;
                _writerLocks = 0;

                disposedValue = true;
            }
        }

        /// <summary>
        /// Releases any managed and unmanaged resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code.  Put clean-up code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
