/*
 * Wraps a ConcurrentQueue with an Interlocked counter so callers learn whether an enqueue made the
 * queue non-empty or a dequeue emptied it. A consumer can start draining on QueueWasEmpty and stop
 * once a dequeue reports QueueIsNowEmpty, which is how the stream listener module drives its
 * sender task.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Solrato.Automation.Framework
{
    /// <summary>
    /// A concurrent queue that reports when it has transitioned from empty to one element, and back to empty
    /// </summary>
    internal sealed class ConcurrentCheckedQueue<TValue> : IEnumerable<TValue>
    {
        public QueueState Enqueue(TValue value)
        {
            Queue.Enqueue(value);

            return IncreaseAndGetState();
        }

        public bool TryPeek(out TValue item)
        {
            return Queue.TryPeek(out item);
        }

        public QueueState Dequeue()
        {
            // The item is discarded; the stream listener reads the head with TryPeek before
            // calling this.
            Queue.TryDequeue(out var _);

            return DecreaseAndGetState();
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return Queue.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)Queue).GetEnumerator();
        }

        private ConcurrentQueue<TValue> Queue { get; } = new ConcurrentQueue<TValue>();
        /// <summary>
        /// Kept apart from the queue and updated after it, so the returned state follows the order
        /// of counter updates, not of queue operations.
        /// </summary>
        private int _count = 0;

        private QueueState IncreaseAndGetState()
        {
            var intermediaryCount = Interlocked.Increment(ref _count);
            return intermediaryCount == 1 ? QueueState.QueueWasEmpty : QueueState.QueueNotEmpty;
        }

        private QueueState DecreaseAndGetState()
        {
            var intermediaryCount = Interlocked.Decrement(ref _count);
            return intermediaryCount == 0 ? QueueState.QueueIsNowEmpty : QueueState.QueueNotEmpty;
        }
    }
}
