/*
 * Releases a semaphore the caller has already acquired. Dispose swaps the field to null
 * atomically, so only the first Dispose releases and later calls do nothing.
 */
using System;
using System.Threading;

namespace Solrato.Platform20.Common.Concurrency
{
    internal sealed class SemaphoreSlimLease : IDisposable
    {
        private SemaphoreSlim _semaphore;

        public SemaphoreSlimLease(SemaphoreSlim semaphore)
        {
            _semaphore = semaphore ?? throw new ArgumentNullException(nameof(semaphore));
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _semaphore, null)?.Release();
        }
    }
}
