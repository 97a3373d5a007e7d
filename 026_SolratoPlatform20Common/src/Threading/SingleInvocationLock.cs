/*
 * Runs an async action only when no earlier call is still running, drops overlapping calls, and
 * reports the start and end of each run through IsInvokingChanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Platform20.Common.Threading
{
    public sealed class SingleInvocationLock
    {
        private const int Running = 1;
        private const int Idle = 0;
        private volatile int _isRunning;

        public event Action<bool> IsInvokingChanged;

        public async void InvokeAsyncIfIdle(Func<Task> action)
        {
            // Atomically switches Idle to Running; a caller that finds Running returns at once
            // without invoking.
            if (Interlocked.CompareExchange(ref _isRunning, Running, Idle) != Idle)
            {
                return;
            }

            try
            {
                IsInvokingChanged?.Invoke(true);
                await action();
            }
            finally
            {
                // Handlers get false before the flag returns to Idle, so a call made from inside
                // that handler is still dropped.
                IsInvokingChanged?.Invoke(false);
                Interlocked.CompareExchange(ref _isRunning, Idle, Running);
            }
        }
    }
}
