using System;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Authentication
{
    /// <summary>
    /// An implementation of an asynchronous leasable lock. This lock may be asynchronously acquired via a call to <see cref="AquireAsync"/> at which point the calling 
    /// entity can act on data within the lock without interferance from other entities also utilizing the same lock. The lock is not re-entrant; other attempts to
    /// acquire it wait until the active lease is disposed.
    /// </summary>
    internal sealed class AsyncLeaseLock
        : IDisposable
    {
        /// <summary>
        /// Acquires a lease on the lock, asynchronously waiting for pending acquisitions. The returned <see cref="IDisposable"/> must be disposed to release the lease.
        /// </summary>
        /// <returns>An <see cref="IDisposable"/> which releases the lease when disposed.</returns>
        public async Task<IDisposable> AquireAsync()
        {
            // The semaphore has one slot, so a second acquire, even from the same flow, waits
            // until the first lease is disposed.
            await Semaphore.WaitAsync();
            return new Lease(this);
        }

        /// <summary>
        /// Releases resources used by the lock.
        /// </summary>
        public void Dispose()
        {
            // Disposing the semaphore while a lease is held makes that lease's later release
            // throw.
            Semaphore.Dispose();
        }

        /// <summary>
        /// A lease on the lock, which releases the lock when disposed.
        /// </summary>
        private sealed class Lease
            : IDisposable
        {
            /// <summary>
            /// Instantiates a new <see cref="Lease"/>
            /// </summary>
            /// <param name="parent">The lock that issued this lease.</param>
            public Lease(AsyncLeaseLock parent)
            {
                Parent = parent;
            }
            
            /// <summary>
            /// The lock that issued this lease.
            /// </summary>
            private AsyncLeaseLock Parent { get; }

            /// <summary>
            /// Releases the resources associated with this lease.
            /// </summary>
            public void Dispose()
            {
                // Disposing one lease twice releases twice, which exceeds the semaphore's maximum
                // count of one and throws.
                Parent.Semaphore.Release();
            }
        }
        
        /// <summary>
        /// The <see cref="SemaphoreSlim"/> used to control locking.
        /// </summary>
        private SemaphoreSlim Semaphore { get; } = new SemaphoreSlim(1, 1);
    }
}
