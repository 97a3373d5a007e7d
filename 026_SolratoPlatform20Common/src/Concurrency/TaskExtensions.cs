using System;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Platform20.Common.Concurrency
{
    public static class TaskExtensions
    {
        public static async Task WaitAsync(this Task task,
            CancellationToken cancellationToken)
        {
            await task.WaitAsync(timeout: System.Threading.Timeout.InfiniteTimeSpan, cancellationToken: cancellationToken);
        }

        public static async Task WaitAsync(this Task task, TimeSpan timeout)
        {
            await task.WaitAsync(timeout, CancellationToken.None);
        }

        public static async Task WaitAsync(this Task task, TimeSpan timeout,
            CancellationToken cancellationToken)
        {
            // The delay is cancelled by the token, so a cancelled delay reports cancellation
            // rather than a timeout.
            var timedOutTask = Task.Delay(timeout, cancellationToken);

            // WhenAny does not observe the result of the task, so the task is awaited afterwards
            // to rethrow its failure or cancellation.
            var first = await Task.WhenAny(task, timedOutTask);
            // On timeout or cancellation the task itself keeps running; only the wait stops.
            if(first == timedOutTask)
            {
                if(first.IsCanceled)
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    throw new TimeoutException();
                }
            }
            await task;
        }

        public static async Task<T> WaitAsync<T>(this Task<T> task,
            CancellationToken cancellationToken)
        {
            return await task.WaitAsync(timeout: System.Threading.Timeout.InfiniteTimeSpan,
                cancellationToken: cancellationToken);
        }

        public static async Task<T> WaitAsync<T>(this Task<T> task, TimeSpan timeout)
        {
            return await task.WaitAsync(timeout, CancellationToken.None);
        }

        public static async Task<T> WaitAsync<T>(this Task<T> task, TimeSpan timeout,
            CancellationToken cancellationToken)
        {
            await ((Task)task).WaitAsync(timeout, cancellationToken);
            // Awaiting the task here rethrows its exception and returns its result.
            return await task;
        }

        /// <summary>
        /// Waits the given task asynchronously and synchronously waits the result.
        /// Useful for using async within an infinite loop.
        /// </summary>
        public static void WaitSynchronously(this Task task)
        {
            // Runs the await on the thread pool so a captured context is not needed, which avoids
            // deadlocks from blocking on it.
            Task.Run(async () => { await task.ConfigureAwait(false); }).Wait();
        }

        /// <summary>
        /// Waits the given task asynchronously and synchronously waits the result.
        /// Useful for using async within an infinite loop.
        /// </summary>
        public static T WaitSynchronously<T>(this Task<T> task)
        {
            // Failures come back wrapped in AggregateException from Wait.
            Task.Run(async () => await task.ConfigureAwait(false)).Wait();
            return task.Result;
        }

        /// <summary>
        /// Leases a mutex, waiting at most the given duration to acquire it.
        /// Can be used in a using clause to make sure the mutex is released.
        /// Throws TimeoutException if the timeout is reached while acquiring the mutex.
        /// </summary>
        public static IDisposable Lease(this Mutex mutex, TimeSpan timeout)
        {
            return new MutexLease(mutex, timeout);
        }

        /// <summary>
        /// Leases a semaphore.
        /// Can be used in a using clause to make sure the semaphore is released.
        /// Throws TimeoutException if the timeout is reached while acquiring the semaphore.
        /// </summary>
        public static IDisposable Lease(this SemaphoreSlim semaphore, TimeSpan timeout)
        {
            if(!semaphore.Wait(timeout))
            {
                throw new TimeoutException("Could not lease semaphore within the given time.");
            }
            return new SemaphoreSlimLease(semaphore);
        }

        /// <summary>
        /// Leases a semaphore.
        /// Can be used in a using clause to make sure the semaphore is released.
        /// Throws TimeoutException if the timeout is reached while acquiring the semaphore.
        /// </summary>
        public static async Task<IDisposable> LeaseAsync(this SemaphoreSlim semaphore, TimeSpan timeout)
        {
            if(await semaphore.WaitAsync(timeout))
            {
                return new SemaphoreSlimLease(semaphore);
            }
            throw new TimeoutException("Could not lease semaphore within the given time.");
        }
    }
}
