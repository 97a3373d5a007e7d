using System.Collections.Concurrent;
using Solrato.Automation.Api;
using Solrato.Automation.Framework;

namespace Solrato.AutomationAPI
{
    /// <summary>
    /// The programming interface towards the functions within insight, where functions are monitorable transactions that are owned by one party
    /// Valuestreams within Insight, where a valuestream is a lifetime context that can publish a series of T:s,
    /// and multiple receivers can listen and receive these T:s. When the valuestream is closed, no more values
    /// will be given
    /// </summary>
    [System.Obsolete("Please use FunctionInvocator and ValueStream directly instead")]
    public sealed class ProgrammingInterface : IProgrammingInterface, IProgrammingInterfaceDeclarer
    {
        /// <summary>
        /// Returns false both when nothing is registered under the identifier and when the
        /// registered function has other parameter or result types.
        /// </summary>
        public bool TryGetInvocator<TParameter, TResult>(Identifier identifier, out IFunctionInvocator<TParameter, TResult> invocator)
        {
            return TryGet(Functions, identifier, out invocator);
        }

        /// <summary>
        /// Returns false when the identifier is unknown or the stream was created with a different
        /// value type.
        /// </summary>
        public bool TryGetValueStream<TValue>(Identifier identifier, out IValueStream<TValue> invocator)
        {
            return TryGet(ValueStreams, identifier, out invocator);
        }


        /// <summary>
        /// A second registration under the same identifier replaces the earlier handler; callers
        /// already holding the old invocator keep using it.
        /// </summary>
        public void RegisterFunctionHandler<TParameter, TResult>(Identifier identifier, System.Func<TParameter, TResult> function)
        {
            FunctionInvoker<TParameter, TResult> container = new FunctionInvoker<TParameter, TResult>(identifier, function);
            Functions.AddOrUpdate(identifier, container, (a, b) => container);
        }

        public IValueStreamSource<TValue> CreateValueStream<TValue>(Identifier identifier)
        {
            // The stream starts with no latest values, so listeners added before the first publish
            // receive an empty array in ListenerAdded.
            ValueStream<TValue> vs = new ValueStream<TValue>(identifier, new TValue[] { });
            vs.OnClose += ValueStreamClosed;
            // Replacing an existing stream leaves the old one subscribed to OnClose, so closing
            // the old one afterwards removes the new entry.
            ValueStreams.AddOrUpdate(identifier, vs, (a, b) => vs);
            return vs;
        }


        /// <summary>
        /// Runs from Close of a stream created here; removal is keyed only by identifier.
        /// </summary>
        private void ValueStreamClosed<TValue>(IValueStreamSource<TValue> source)
        {
            // Already removed or replaced and removed: nothing more to detach.
            if (!ValueStreams.TryRemove(source.Identifier, out var removed))
            {
                return;
            }

            if (!(removed is ValueStream<TValue> stream))
            {
                throw new System.InvalidOperationException("Some random stream has managed to intrude here. Best be rid of it.");
            }

            // Unsubscribing lets the registry drop its handler reference to the closed stream.
            stream.OnClose -= ValueStreamClosed;
            return;
        }


        /// <summary>
        /// Entries are stored as object so one dictionary can hold every generic instantiation; the
        /// as-cast filters out type mismatches.
        /// </summary>
        private bool TryGet<T>(ConcurrentDictionary<Identifier, object> source, Identifier identifier, out T result) where T : class
        {
            if (source.TryGetValue(identifier, out var obj))
            {
                result = obj as T;
                return result != null;
            }

            result = default(T);
            return false;
        }

        private ConcurrentDictionary<Identifier, object> ValueStreams { get; } = new ConcurrentDictionary<Identifier, object>();
        private ConcurrentDictionary<Identifier, object> Functions { get; } = new ConcurrentDictionary<Identifier, object>();
    }
}
