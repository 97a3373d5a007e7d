using System;
using System.Threading;
using System.Threading.Tasks;

namespace LormeLia
{
    /// <summary>
    /// Awaitable signal based on a semaphore
    /// </summary>
    public sealed class AwaitableEventHandle : IDisposable
    {
        /// <summary>
        /// Construct a new event helper
        /// </summary>
        /// <param name="initialSignaledState">initial semaphore set</param>
        public AwaitableEventHandle(bool initialSignaledState) => WaitHandle = new SemaphoreSlim(initialSignaledState ? 1 : 0);

        /// <summary>
        /// Event handle to await
        /// </summary>
        private SemaphoreSlim WaitHandle { get; }

        /// <summary>
        /// wait for the signal
        /// </summary>
        /// <param name="timeout">how much time until timeout</param>
        /// <returns>the async result</returns>
        public Task WaitOneAsync(TimeSpan timeout) => WaitHandle.WaitAsync(timeout);


        /// <summary>
        /// helper function to run an action and wait for its completion before releasing the semaphore again
        /// </summary>
        /// <param name="action">action to wait on</param>
        /// <returns>the async task result</returns>
        public async Task AquireRunRelease(Func<Task> action)
        {
            // With an initial state of false this waits until some other caller signals; the long
            // timeout means the action runs even if the wait times out, since the result of
            // WaitAsync is not checked.
            await WaitOneAsync(TimeSpan.FromHours(100));
            try
            {
                // Only one action runs at a time when the handle starts signaled, as each caller
                // takes the single count before running.
                await action();
            }
            finally
            {
                // Released in finally so a throwing action does not leave the count taken and
                // block every later caller.
                Signal();
            }
        }

        /// <summary>
        /// release the signal again
        /// </summary>
        public void Signal() => WaitHandle.Release();

        /// <summary>
        /// Helper method to release our wait handle.
        /// </summary>
        public void Dispose()
        {
            // Disposing while a waiter is pending or before Signal runs makes later Release or
            // WaitAsync calls throw ObjectDisposedException.
            WaitHandle.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
