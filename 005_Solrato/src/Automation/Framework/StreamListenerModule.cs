using System;
using System.Linq;
using System.Threading;
using Solrato.Automation.Api;

namespace Solrato.Automation.Framework
{
    /// <summary>
    /// This class is a wrapper / state handler around what we know as a valuestreamlistener. It knows
    /// how to queue new packages of values to stream.  It also handles end-of-stream messages, so
    /// the listener will not receive any package even when value count > 0, in case the stream is closed
    /// before streaming concludes.
    /// 
    /// If the delegated listener throws an exception inside its valuesreceived method, the stream model
    /// will handle that exception, trigger the concluded event, and the listener will not receive any more
    /// value packages
    /// </summary>
    internal sealed partial class StreamListenerModule<TValue> : IDisposable
    {
        /// <summary>
        /// Each listener gets its own queue and draining task, so a slow listener does not delay
        /// others.
        /// </summary>
        public StreamListenerModule(IValueStreamListener<TValue> listener)
        {
            Listener = listener ?? throw new ArgumentNullException(nameof(listener));
            Queue = new ConcurrentCheckedQueue<ReferenceCountedStreamPackage<TValue>>();
            HasCleanedUpFlag = new AtomicFlag(false);
            QueueEmptied = new ManualResetEventSlim();
        }

        private IValueStreamListener<TValue> Listener { get; }
        private ConcurrentCheckedQueue<ReferenceCountedStreamPackage<TValue>> Queue { get; }
        private AtomicFlag HasCleanedUpFlag { get; }
        /// <summary>
        /// A null package in the queue marks end of stream.
        /// </summary>
        private static ReferenceCountedStreamPackage<TValue> EndSentinel => null;

        private volatile Action _endMarker;

        private ManualResetEventSlim QueueEmptied { get; set; }

        public void WaitForEmpty() => QueueEmptied?.Wait();


        /// <summary>
        /// The reference is taken before the enqueue so the package cannot be returned while
        /// waiting here.
        /// </summary>
        public void AddToQueue(ReferenceCountedStreamPackage<TValue> package)
        {
            package?.IncrementReferences();
            var state = Queue.Enqueue(package);

            if (state == QueueState.QueueWasEmpty)
            {
                // Only the enqueuer that found the queue empty starts a drain, so packages are
                // delivered in order by one task.
                System.Threading.Tasks.Task.Run(Send);
            }
        }

        /// <summary>
        /// Nulls the event first so WaitForEmpty after disposal returns at once.
        /// </summary>
        public void Dispose()
        {
            var emptied = QueueEmptied;
            QueueEmptied = null;
            emptied?.Dispose();
        }

        private void Send()
        {
            try
            {
                // True means the queue drained without meeting the end marker; the next enqueue
                // restarts sending.
                if (SendAllInQueue())
                {
                    return;
                }

                CleanUpAfterEnd();
            }
            catch
            {
                OnListenerError();
                CleanUpAfterEnd();
            }
        }

        private void CleanUpAfterEnd()
        {
            // Runs once even when both the error path and the end path reach it.
            if (!HasCleanedUpFlag.TrySet())
            {
                return;
            }

            // Notifies the listener of the end.
            _endMarker();

            // Releases the references of packages still queued and not delivered. The head is the
            // end marker or the package whose delivery failed, which was already released.
            foreach (var package in Queue.Skip(1))
            {
                package?.DecrementReferences();
            }

            QueueEmptied.Set();
        }

        /// <summary>
        /// Peeks, delivers, then dequeues, so the count reaches zero only after delivery and no
        /// second drainer starts meanwhile.
        /// </summary>
        private bool SendAllInQueue()
        {
            do
            {
                if (!Queue.TryPeek(out var package))
                {
                    throw new Exception("This should not happen, ever");
                }

                if (package == EndSentinel)
                {
                    return false;
                }

                try
                {
                    Listener.ValuesReceived(package.Package);
                }
                catch
                {
                    OnListenerError();
                    return false;
                }
                finally
                {
                    package.DecrementReferences();
                }
            } while (Queue.Dequeue() == QueueState.QueueNotEmpty);

            return true;
        }
    }
}
