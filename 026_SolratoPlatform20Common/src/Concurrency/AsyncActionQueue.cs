using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Platform20.Common.Concurrency
{
    /// <summary>
    /// Runs asynchronous actions one at a time in enqueue order, using a lock-free linked list
    /// whose head is a completed dummy node.
    /// </summary>
    public sealed class AsyncActionQueue
    {
        private volatile QueuedAction _head;

        private volatile QueuedAction _tail;

        private readonly CancellationTokenSource _cancellationTokenSource;

        private readonly SemaphoreSlim _queueEmptyWait;

        volatile private int _numberOfActionsInQueue;

        public AsyncActionQueue()
        {
            // The dummy head lets the first real action see the head as its predecessor and start
            // at once.
            _head = new QueuedAction(action: async () => { await Task.CompletedTask; }, queue: this,
                isQueueClosedActionMarker: false);
            _tail = _head;
            _cancellationTokenSource = new CancellationTokenSource();
            // Starts at zero so that a close waiter blocks until the close marker action runs.
            _queueEmptyWait = new SemaphoreSlim(initialCount: 0);
        }

        public int NumberOfActionsInQueue
        {
            get
            {
                return _numberOfActionsInQueue;
            }
        }

        public async Task EnqueueAction(Func<Task> action)
        {
            await EnqueueAction(new QueuedAction(action, this, false));
        }

        /// <summary>
        /// Enqueues an action to the queue without waiting on its completion.
        /// </summary>
        public async void EnqueueBackgroundAction(Func<Task> action, bool continueOnCapturedContext = false)
        {
            await EnqueueAction(new QueuedAction(action, this, false)).ConfigureAwait(continueOnCapturedContext);
        }

        /// <summary>
        /// Waits for the current queue to finish processing.
        /// Once this method has been called, the queue cannot be used anymore.
        /// </summary>
        public async Task CloseAndWaitForCompletion()
        {
            //It is possible for the waiting to be finished if the queue has already been emptied.
            //Therefore, the marker action needs to release more waiters than the queue can contain.
            //Otherwise the synchronization primitive could be left stuck at waiting.
            await EnqueueAction(new QueuedAction(action: async () =>
            {
                // Releases far more than any queue count, so every closing waiter wakes, even one
                // that calls after the marker already ran.
                _queueEmptyWait.Release(releaseCount: int.MaxValue/2);
                await Task.CompletedTask;
            }, queue: this, isQueueClosedActionMarker: true));

        }

        public void Dispose()
        {
            // The returned task is not awaited, so cancellation and disposal follow at once
            // without waiting for queued actions.
            CloseAndWaitForCompletion();
            _cancellationTokenSource.Cancel();
            _queueEmptyWait.Dispose();
            _cancellationTokenSource.Dispose();
        }

        private async Task EnqueueAction(QueuedAction newAction)
        {
            QueuedAction currentTail;
            while(true)
            {
                currentTail = _tail;
                // Once a close marker is the tail, only further close calls are accepted and they
                // just wait for the marker to run.
                if(currentTail.IsQueueClosedActionMarker)
                {
                    if(newAction.IsQueueClosedActionMarker)
                    {
                        await _queueEmptyWait.WaitAsync(_cancellationTokenSource.Token);
                        return;
                    }
                    else
                    {
                        throw new InvalidOperationException("Asynchronous queue is closed for enqueueing.");
                    }
                }

                // Links the new node only if the observed tail has no successor; otherwise another
                // thread appended first and the loop retries.
                var wasAbleToAssignAsTail = Interlocked.CompareExchange(ref currentTail.Next, newAction, comparand: null);
                if(wasAbleToAssignAsTail == null)
                {
                    break;
                }
                else
                {
                    //The current tail was still not the last actual tail.
                    //Therefore, try to change the recorded tail to the new tail to save future CAS operations.
                    Interlocked.CompareExchange(ref _tail, wasAbleToAssignAsTail, currentTail);
                }
            }

            // If the previous tail is still the head, nothing is running ahead of this node, so it
            // has to be started here.
            var currentTailBeforeNewTail = Interlocked.CompareExchange(ref _tail, newAction, currentTail);
            if(ReferenceEquals(currentTailBeforeNewTail, _head))
            {
                //This should be the only case when another action should be started (unless it was dequeued in another thread already)
                newAction.Start();
            }
            Interlocked.Increment(ref _numberOfActionsInQueue);
            // Each caller awaits its own action, which waits for its start signal, runs, and then
            // starts the next node.
            await newAction.WaitForAction(_cancellationTokenSource.Token);
        }

        /// <summary>
        /// Advances the head past the finished node; the new head stays as the dummy predecessor of
        /// the next action.
        /// </summary>
        private void DequeueAndStartNext()
        {
            QueuedAction oldHead;

            //Loop in case multiple threads are trying to dequeue the same node as only the first one is allowed.
            while(true)
            {
                // Retries until this thread is the one whose compare-exchange moved the head.
                oldHead = _head;
                if(oldHead.Next == null)
                {
                    //An action was not set ready. Therefore the queue must have been empty.
                    //This should not happen as only the actions are being dequeued,
                    //i.e. no actions can be dequeued before they are added.
                    throw new InvalidOperationException(
                        $"An action queue was empty, this should not be possible.");
                }

                //Compare and swap in case multiple threads are trying to dequeue from the same node
                var oldHeadBeforeCompareExchange =
                    Interlocked.CompareExchange(ref _head, oldHead.Next, oldHead);
                if(ReferenceEquals(oldHeadBeforeCompareExchange, oldHead))
                {
                    break;
                }
            }

            Interlocked.Decrement(ref _numberOfActionsInQueue);

            //Signal the next action to start
            oldHead.Next.Next?.Start();
        }

        /// <summary>
        /// List node holding one action and a semaphore that is released once, when its predecessor
        /// finishes.
        /// </summary>
        private sealed class QueuedAction : IDisposable
        {
            public QueuedAction Next;

            public QueuedAction(Func<Task> action, AsyncActionQueue queue, bool isQueueClosedActionMarker)
            {
                Action = action ?? throw new ArgumentNullException(nameof(action));
                Queue = queue ?? throw new ArgumentNullException(nameof(queue));

                IsQueueClosedActionMarker = isQueueClosedActionMarker;

                ActionStartSemaphore = new SemaphoreSlim(0);
            }


            private SemaphoreSlim ActionStartSemaphore { get; }

            private Func<Task> Action { get; }

            public bool IsQueueClosedActionMarker { get; }

            private AsyncActionQueue Queue { get; }

            /// <summary>
            /// This method must only be called once.
            /// Repeatedly calling this may cause overflows.
            /// </summary>
            public void Start()
            {
                try
                {
                    ActionStartSemaphore.Release();
                }
                catch(ObjectDisposedException)
                {
                    //The node has been dequeued and disposed already. This happens due to a race condition between
                    //the dequeueing thread start and the task semaphore wait.
                }
            }

            /// <summary>
            /// Dequeueing runs in finally, so a failing or cancelled action still starts the next
            /// one.
            /// </summary>
            public async Task WaitForAction(CancellationToken token)
            {
                try
                {
                    await ActionStartSemaphore.WaitAsync(token);
                    await Action.Invoke();
                }
                finally
                {
                    Queue.DequeueAndStartNext();
                    Dispose();
                }
            }

            public void Dispose()
            {
                ActionStartSemaphore.Dispose();
            }
        }
    }
}
