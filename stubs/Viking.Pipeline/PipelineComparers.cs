// Small stand-in for the unserved Viking.Pipeline library: the comparers used to tell whether a value changed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Viking.Pipeline
{
    public static class PipelineComparers
    {
        public static IEqualityComparer<T> Equality<T>(EqualityCheck<T> check) => new DelegateComparer<T>((a, b) => check(a, b), _ => 0);

        /// <summary>Sequences are equal when they hold the same elements as many times, in any order.</summary>
        public static IEqualityComparer<IEnumerable<T>> IgnoreOrderSequenceEqualityComparer<T>(IEqualityComparer<T> elementComparer)
            => new DelegateComparer<IEnumerable<T>>(
                (a, b) =>
                {
                    if (a == null || b == null)
                        return a == null && b == null;
                    var rest = b.ToList();
                    foreach (var element in a)
                    {
                        var index = rest.FindIndex(other => elementComparer.Equals(element, other));
                        if (index < 0)
                            return false;
                        rest.RemoveAt(index);
                    }
                    return rest.Count == 0;
                },
                sequence => sequence?.Sum(element => element == null ? 0 : elementComparer.GetHashCode(element)) ?? 0);

        private sealed class DelegateComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> _equals;
            private readonly Func<T, int> _hash;

            public DelegateComparer(Func<T, T, bool> equals, Func<T, int> hash)
            {
                _equals = equals;
                _hash = hash;
            }

            public bool Equals(T x, T y) => _equals(x, y);

            public int GetHashCode(T obj) => _hash(obj);
        }
    }
}
