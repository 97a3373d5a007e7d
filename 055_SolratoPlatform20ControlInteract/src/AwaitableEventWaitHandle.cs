/*
 * Wraps an auto-reset or manual-reset event so callers can await it as a task that ends as
 * Success, TimedOut or Cancelled. WaitAsync first checks the handle without blocking. If it is not
 * signalled, it registers a one-shot thread-pool wait whose callback completes a
 * TaskCompletionSource, and a cancellation callback unregisters that wait and completes the same
 * source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
    public sealed class AwaitableEventWaitHandle : IDisposable
    {
        public static AwaitableEventWaitHandle CreateAutoReset(bool initialState) =>
            new AwaitableEventWaitHandle(new AutoResetEvent(initialState));
        public static AwaitableEventWaitHandle CreateManualReset(bool initialState) =>
            new AwaitableEventWaitHandle(new ManualResetEvent(initialState));

        public AwaitableEventWaitHandle(EventWaitHandle handle)
        {
            WaitHandle = handle;
        }

        private EventWaitHandle WaitHandle { get; }

        public void Set() => WaitHandle.Set();
        public void Reset() => WaitHandle.Reset();

        public Task<WaitResult> WaitAsync(TimeSpan timeout, CancellationToken cancellationToken)
        {
            // A zero-timeout WaitOne only polls. On an auto-reset event, a signalled poll also
            // consumes the signal.
            if (WaitHandle.WaitOne(0))
            {
                return Task.FromResult(WaitResult.Success);
            }

            if (timeout == TimeSpan.Zero)
            {
                return Task.FromResult(WaitResult.TimedOut);
            }

            var taskSource = new TaskCompletionSource<WaitResult>();
            var handle = ThreadPool.RegisterWaitForSingleObject(
                WaitHandle,
                WaitCompleted,
                taskSource,
                timeout,
                executeOnlyOnce: true);
            // The wait callback and cancellation race to complete the source, and TrySetResult
            // lets the first one win while the later result is ignored.
            cancellationToken.Register(() =>
            {
                handle.Unregister(null);
                taskSource.TrySetResult(WaitResult.Cancelled);
            });
            return taskSource.Task;
        }

        private static void WaitCompleted(object state, bool timedOut)
        {
            var source = (TaskCompletionSource<WaitResult>) state;
            if (timedOut)
            {
                source.TrySetResult(WaitResult.TimedOut);
            }
            else
            {
                source.TrySetResult(WaitResult.Success);
            }
        }

        public void Dispose()
        {
            WaitHandle.Dispose();
        }
    }
}
