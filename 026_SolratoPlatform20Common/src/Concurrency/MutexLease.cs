/*
 * Holds a Mutex from construction until the first Dispose. The constructor blocks up to the
 * timeout for ownership and throws TimeoutException if ownership is not granted. The AtomicFlag
 * lets only one Dispose call release it.
 */
using System;
using System.Threading;

namespace Solrato.Platform20.Common.Concurrency
{
    public sealed class MutexLease : IDisposable
    {
        private AtomicFlag IsReleased { get; } = new AtomicFlag(false);

        public MutexLease(Mutex mutex, TimeSpan timeout)
        {
            Mutex = mutex ?? throw new ArgumentNullException(nameof(mutex));

            if(!Mutex.WaitOne(timeout))
            {
                throw new TimeoutException("Failed to aquire Mutex within the alloted time");
            }
        }

        private Mutex Mutex { get; }

        public void Dispose()
        {
            //If IsReleased flag was previously unset (i.e. this was first disposal), release the mutex.
            if(IsReleased.TrySet())
            {
                Mutex.ReleaseMutex();
            }
        }
    }
}
