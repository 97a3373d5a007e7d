/*
 * Copies a batch of values into a rented pooled array shared by several listeners. Each holder
 * increments the count and decrements it when done, and the decrement that reaches zero returns
 * the array to ArrayPool.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading;

namespace Solrato.Automation.Framework
{
    internal sealed class ReferenceCountedStreamPackage<TValue>
    {
        private volatile int _references;
        private TValue[] _poolArray;
        private readonly int _elements;


        public ReferenceCountedStreamPackage(IReadOnlyCollection<TValue> values)
        {
            // Rent may return an array longer than requested, so _elements, not the array length,
            // bounds Package.
            _poolArray = ArrayPool<TValue>.Shared.Rent(values.Count);
            _elements = values.Count;

            var index = 0;
            foreach (var value in values)
            {
                _poolArray[index++] = value;
            }
        }

        public ReadOnlySpan<TValue> Package => _poolArray.AsSpan(0, _elements);

        public int References => _references;

        public bool IsCollected => _poolArray == null;


        public void IncrementReferences()
        {
            Interlocked.Increment(ref _references);
        }

        public void DecrementReferences()
        {
            if (Interlocked.Decrement(ref _references) == 0)
            {
                // The exchange clears the field, which IsCollected reports, before the array goes
                // back to the pool.
                var array = Interlocked.Exchange<TValue[]>(ref _poolArray, null);
                ArrayPool<TValue>.Shared.Return(array);
            }
        }

        public override string ToString()
        {
            // Reads the pooled array only while someone holds a reference.
            if (_references > 0)
            {
                return $"Package [{string.Join(", ", Package.ToArray())}]";
            }

            return "No references";
        }
    }
}
