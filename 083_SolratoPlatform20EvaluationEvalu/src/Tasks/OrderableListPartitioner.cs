/*
 * Splits an indexed list for parallel loops by handing out one element at a time from a single
 * shared counter, so each partition claims the next unclaimed index and uses that index as the
 * element's order key. The partitioner, every dynamic-partition enumerable and every enumerator
 * share one position object, so all partitions drain the same sequence without handing out an
 * index twice.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Tasks
{
    public class OrderableListPartitioner<TSource> : OrderablePartitioner<TSource>
    {
        private readonly IList<TSource> _input;
        private readonly ListDynamicPartitionsPosition _pos;

        /// <summary>
        /// The base flags say keys are ordered within each partition, not across partitions, and
        /// are normalized, which holds because each key is the list index itself.
        /// </summary>
        public OrderableListPartitioner(IList<TSource> input) : base(true, false, true)
        {
            _input = input;
            _pos = new ListDynamicPartitionsPosition();
        }

        public override bool SupportsDynamicPartitions => true;

        public override IList<IEnumerator<KeyValuePair<long, TSource>>> GetOrderablePartitions(int partitionCount)
        {
            var dynamicPartitions = GetOrderableDynamicPartitions();
            var partitions = new IEnumerator<KeyValuePair<long, TSource>>[partitionCount];
            // Each fixed partition is just another enumerator on the shared counter, so load is
            // balanced by demand rather than split into equal ranges.
            for (var i = 0; i < partitionCount; i++) partitions[i] = dynamicPartitions.GetEnumerator();
            return partitions;
        }

        public override IEnumerable<KeyValuePair<long, TSource>> GetOrderableDynamicPartitions()
        {
            return new ListDynamicPartitions(_input, _pos);
        }

        private class ListDynamicPartitions : IEnumerable<KeyValuePair<long, TSource>>
        {
            private readonly IList<TSource> _input;
            private readonly ListDynamicPartitionsPosition _pos;

            internal ListDynamicPartitions(IList<TSource> input, ListDynamicPartitionsPosition pos)
            {
                _input = input;
                _pos = pos;
            }

            public IEnumerator<KeyValuePair<long, TSource>> GetEnumerator()
            {
                return new ListDynamicPartitionsEnumerator(_input, _pos);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        private sealed class ListDynamicPartitionsEnumerator : IEnumerator<KeyValuePair<long, TSource>>
        {
            private IList<TSource> _input;
            private ListDynamicPartitionsPosition _pos;

            public ListDynamicPartitionsEnumerator(IList<TSource> input, ListDynamicPartitionsPosition pos)
            {
                _input = input;
                _pos = pos;
            }

            public KeyValuePair<long, TSource> Current { get; private set; }

            object System.Collections.IEnumerator.Current => Current;

            public bool MoveNext()
            {
                // Interlocked.Increment returns the new value, so subtracting one gives a
                // zero-based index unique to this call; the first call anywhere gets 1 and reads
                // index 0.
                var nextIndex = _pos.Increment() - 1;
                // Once the counter passes Count, every further call on any enumerator returns
                // false, so all partitions end together.
                if (nextIndex >= _input.Count) return false;
                Current = new KeyValuePair<long, TSource>(nextIndex, _input[nextIndex]);
                return true;
            }

            public void Reset()
            {
                // This resets the counter shared by all partitions, not just this enumerator.
                _pos.Reset();
            }

            public void Dispose()
            {
                _input = null;
                _pos = null;
                Current = new KeyValuePair<long, TSource>();
            }
        }

        private class ListDynamicPartitionsPosition
        {
            private int _pos;
            public ListDynamicPartitionsPosition() { Reset(); }
            public int Increment() { return Interlocked.Increment(ref _pos); }
            public void Reset() { Interlocked.Exchange(ref _pos, 0); }
        }
    }
}
