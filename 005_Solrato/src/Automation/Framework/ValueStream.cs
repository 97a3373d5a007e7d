/*
 * Publish/subscribe stream: ProvideValues replaces the latest snapshot and hands one
 * reference-counted package to every listener's queue. AddListener gives a new listener that
 * snapshot before registering it. Both run under the Monitor lock, as do Close and RemoveListener.
 * Disposing a listener token removes its listener, and Close ends every listener's stream and
 * raises OnClose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Solrato.Automation.Api;

namespace Solrato.Automation.Framework
{
    public sealed class ValueStream<TValue> : IValueStreamSource<TValue>
    {
        public ValueStream(Identifier identifier, IEnumerable<TValue> initial)
        {
            Identifier = identifier;
            LatestValues = new System.Collections.Generic.List<TValue>(initial);
            Monitor = new object();
            SingleElementCollection = new List<TValue>();
            ListenerQueues = new ConcurrentDictionary<IValueStreamListenerToken, StreamListenerModule<TValue>>();
        }

        private object Monitor { get; }
        private System.Collections.Generic.List<TValue> LatestValues { get; }
        /// <summary>
        /// Reused by every ProvideValue call to wrap a single value.
        /// </summary>
        private List<TValue> SingleElementCollection { get; }
        private ConcurrentDictionary<IValueStreamListenerToken, StreamListenerModule<TValue>> ListenerQueues { get; }

        public Identifier Identifier { get; }
        ValueStreamIdentitfier<TValue> IValueStream<TValue>.Identifier => (ValueStreamIdentitfier<TValue>)Identifier;

        public event ValueStreamClosedHandler<TValue> OnClose;


        /// <summary>
        /// Adds a listener to the valuestream.
        /// Threadsafe with respect to other ValueStream methods
        /// </summary>
        public IValueStreamListenerToken AddListener(IValueStreamListener<TValue> listener)
        {
            ValueStreamListenerToken<TValue> token = new ValueStreamListenerToken<TValue>(this);

            // Called under the same lock as publishing, so each value reaches the listener either
            // through this snapshot or through its queue.
            lock (Monitor)
            {
                listener.ListenerAdded(LatestValues.ToArray());
                // The token is new, so this always adds; the update delegate would keep the
                // existing module.
                ListenerQueues.AddOrUpdate(token, new StreamListenerModule<TValue>(listener), (a, b) => b);
            }

            return token;
        }


        public void ProvideValue(TValue value)
        {
            SingleElementCollection.Clear();
            SingleElementCollection.Add(value);
            ProvideValues(SingleElementCollection);
        }


        public void ProvideValues(IReadOnlyCollection<TValue> values)
        {
            var collection = new ReferenceCountedStreamPackage<TValue>(values);
            // The caller's own reference keeps the count above zero while the package is handed to
            // listeners, so an early delivery cannot return the array to the pool.
            collection.IncrementReferences();

            lock (Monitor)
            {
                LatestValues.Clear();
                LatestValues.AddRange(values);

                // make a new queued collection wrapping the input values
                foreach (var listener in ListenerQueues)
                {
                    // Each module adds a reference; with two listeners the count goes 1 to 3, to 2
                    // at the release below, and to 0 after both deliveries.
                    listener.Value.AddToQueue(collection);
                }
            }

            // With no listeners this drops the count from 1 to 0 and returns the array at once.
            collection.DecrementReferences();
        }

        /// <summary>
        /// Closes the stream, preventing more values from being received by new subscribers that come later, 
        /// and also signals to all other listeners (existing subscribers) that they shall also be closed. 
        /// </summary>
        public void Close()
        {
            lock (Monitor)
            {
                foreach (var listener in ListenerQueues)
                {
                    listener.Value.EndStream();
                    listener.Value.Dispose();
                }

                // Later ProvideValues calls reach no listener.
                ListenerQueues.Clear();
            }

            // Raised outside the lock; nulling it afterwards means a second Close invokes no
            // handlers unless new ones were attached.
            OnClose?.Invoke(this);
            OnClose = null;
        }


        public void Dispose()
        {
            Close();
        }

        public void RemoveListener(IValueStreamListenerToken listenerToken)
        {
            lock (Monitor)
            {
                if (!ListenerQueues.TryRemove(listenerToken, out var queue))
                {
                    return;
                }

                queue.RemoveListener();
                ((IDisposable)listenerToken).Dispose();
            }
        }
    }


    internal sealed class ValueStreamListenerToken<TValue> : IValueStreamListenerToken, IDisposable
    {
        private const int StillListening = 1;
        private const int NoLongerListening = 0;
        private volatile int _stillListening;

        public ValueStreamListenerToken(IValueStream<TValue> stream)
        {
            Stream = stream;
            _stillListening = StillListening;
        }

        private IValueStream<TValue> Stream { get; }

        public void Dispose()
        {
            // Only the first Dispose removes the listener. When RemoveListener disposes the token,
            // its call back into RemoveListener re-enters the lock on the same thread and finds
            // the token gone. When Dispose comes first, the nested Dispose from RemoveListener
            // sees the flag already cleared.
            if (Interlocked.CompareExchange(ref _stillListening, NoLongerListening, StillListening) == StillListening)
            {
                Stream.RemoveListener(this);
            }
        }
    }
}
