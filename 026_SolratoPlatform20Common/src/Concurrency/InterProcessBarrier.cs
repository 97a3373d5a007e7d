using Solrato.Platform20.Common.Formatting;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Solrato.Platform20.Common.Concurrency
{
    /// <summary>
    /// A barrier that works across application domains and processes.
    /// Primarily used to allow multiple readers, but only one writer.
    /// Readers use AddParticipant and Signal directly, while a writer uses Wait.
    /// </summary>
    public sealed class InterProcessBarrier : IDisposable
    {
        /// <summary>
        /// Arbitrarily chosen start value for the reverse semaphore.
        /// </summary>
        private const int ReverseSemaphoreStart = int.MaxValue;

        /// <summary>
        /// Extension to the name of the mutex used in constructor.
        /// </summary>
        private const string MutexNameExtension = "MultiProcessBarrier_Mutex{00531A32-D1C0-40D5-B23A-6C6D34CF043C}";

        /// <summary>
        /// Extension to the name of the semaphore used in constructor.
        /// </summary>
        private const string SemaphoreNameExtension = "MultiProcessBarrier_Semaphore{00531A32-D1C0-40D5-B23A-6C6D34CF043C}";

        /// <summary>
        /// Extension to the name of the event used in constructor.
        /// </summary>
        private const string EventNameExtension = "MultiProcessBarrier_Event{00531A32-D1C0-40D5-B23A-6C6D34CF043C}";

        private Mutex _mutex;
        private Semaphore _reverseSemaphore;
        private EventWaitHandle _waitHandle;

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Initialize an InterProcessBarrier with the designated initial burden.
        /// </summary>
        /// <param name="initialBurden">The initial burden of the barrier.</param>
        /// <param name="name">The name given to underlying synchronization objects.</param>
        public InterProcessBarrier(int initialBurden, string name)
        {
            if (initialBurden < 0)
            {
                throw new ArgumentOutOfRangeException("initialBurden", Formatter.Invariant($"{nameof(initialBurden)} must be non-negative."));
            }

            // The same name in several processes opens the same system objects. This is what makes
            // the barrier work across processes.
            _mutex = new Mutex(false, name + MutexNameExtension);
            // The semaphore counts down from int.MaxValue, so each participant takes one slot.
            // MaxValue minus the current count is the outstanding burden, and it is shared through
            // the name.
            _reverseSemaphore = new Semaphore(ReverseSemaphoreStart - initialBurden, ReverseSemaphoreStart, name + SemaphoreNameExtension);
            // The event starts set only for a burden of zero, which lets Wait pass at once. The initial state
            // applies only when this call creates the event.
            _waitHandle = new EventWaitHandle(initialBurden == 0, EventResetMode.ManualReset, name + EventNameExtension);
        }

        /// <summary>
        /// Increment the participants burden.
        /// </summary>
        public void AddParticipant()
        {
            _mutex.WaitOne();
            try
            {
                // The starting count is so large that this wait is never expected to block. It
                // records one more participant.
                _reverseSemaphore.WaitOne();
                _waitHandle.Reset();
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Decrement the participants burden by 1.
        /// </summary>
        public void Signal()
        {
            Signal(1);
        }

        /// <summary>
        /// Decrement the participants burden by a given amount.
        /// </summary>
        /// <param name="num">The amount to be reduced by.</param>
        public void Signal(int num)
        {
            if (num < 0)
            {
                throw new ArgumentOutOfRangeException("num", "num must be non-negative.");
            }

            if (num == 0)
            {
                return;
            }

            _mutex.WaitOne();
            try
            {
                // Release returns the count before the release, so the sum is the new count.
                // Reaching the start value means no participants remain, and the waiter is
                // released.
                if ((_reverseSemaphore.Release(num) + num) == ReverseSemaphoreStart)
                {
                    _waitHandle.Set();
                }
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Wait until  the participants have signaled their completion, or until a specified time-out.
        /// </summary>
        /// <param name="timeout">The time-out.</param>
        /// <returns>True if the barrier signaled in time; false if it timed out.</returns>
        public bool Wait(TimeSpan timeout)
        {
            return _waitHandle.WaitOne(timeout);
        }

        /// <summary>
        /// Releases the system resources held by this instance. Idempotent.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources.</param>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_mutex")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_reverseSemaphore")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_waitHandle")]
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _mutex?.Dispose();
                    _reverseSemaphore?.Dispose();
                    _waitHandle?.Dispose();
                }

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
