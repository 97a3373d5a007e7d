using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using static Solrato.Platform20.Common.Formatting.Formatter;

namespace Solrato.Platform20.Common.Collections
{
    /// <summary>
    /// A two way directory (a standard dictionary that has a key and a value and you can lookup the value with the key, 
    /// a two way dictionary also has the key in the value. 
    /// So you can lookup the value with the key and the key with the value (but that means the value must be unique)).
    /// </summary>
    /// <typeparam name="TA"></typeparam>
    /// <typeparam name="TB"></typeparam>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "It is a dictionary. 'Nuff said.")]
    public class TwoWayDictionary<TA, TB>
    {
        /// <summary>
        /// Both maps must always hold the same pairs in reverse; every mutation updates both of
        /// them.
        /// </summary>
        private readonly Dictionary<TA, TB> _aToB = new Dictionary<TA, TB>();
        private readonly Dictionary<TB, TA> _bToA = new Dictionary<TB, TA>();

        public TwoWayDictionary()
        {
        }

        public TwoWayDictionary(IDictionary<TA, TB> values)
        {
            foreach (KeyValuePair<TA, TB> value in values)
                Add(value.Key, value.Value);
        }

        public TB this[TA key]
        {
            get => _aToB[key];
            set => SetOrAdd(key, value);
        }

        /// <summary>
        /// With TA and TB the same type, the two indexers are ambiguous and cannot be called.
        /// </summary>
        public TA this[TB key]
        {
            get => _bToA[key];
            set => SetOrAdd(value, key);
        }

        private void SetOrAdd(TA a, TB b)
        {
            TB fromAToB;
            // Setting an existing A to a different B throws instead of remapping it; this keeps
            // both directions one-to-one.
            if (_aToB.TryGetValue(a, out fromAToB) && !fromAToB.Equals(b))
                throw new ArgumentOutOfRangeException(nameof(a), Invariant($"Found duplicate '{a}'"));
            TA fromBToA;
            if (_bToA.TryGetValue(b, out fromBToA) && !fromBToA.Equals(a))
                throw new ArgumentOutOfRangeException(nameof(a), Invariant($"Found duplicate '{b}'"));

            // Re-setting the same pair leaves both maps unchanged.
            _aToB[a] = b;
            _bToA[b] = a;
        }

        public ICollection<TA> AllA => _aToB.Keys;
        public ICollection<TB> AllB => _aToB.Values;

        public int Count => _aToB.Count;
        public bool IsReadOnly => false;

        public void Add(TA a, TB b)
        {
            // If the B value already exists, the second Add throws after the first has already
            // succeeded, so the first is undone before the exception is rethrown.
            _aToB.Add(a, b);
            try
            {
                _bToA.Add(b, a);
            }
            catch
            {
                _aToB.Remove(a);
                throw;
            }
        }

        public void Clear()
        {
            _aToB.Clear();
            _bToA.Clear();
        }

        public bool Contains(TA a)
        {
            return _aToB.ContainsKey(a);
        }

        public bool Contains(TB b)
        {
            return _bToA.ContainsKey(b);
        }

        public bool Remove(TA a)
        {
            return Remove(a, _aToB, _bToA);
        }

        public bool Remove(TB b)
        {
            return Remove(b, _bToA, _aToB);
        }

        private static bool Remove<A, B>(A key, Dictionary<A, B> ab, Dictionary<B, A> ba)
        {
            B valueFromKey;
            if (!ab.TryGetValue(key, out valueFromKey))
                return false;

            // Removing by either side drops the pair from both maps.
            ab.Remove(key);
            ba.Remove(valueFromKey);

            return true;
        }

        public bool TryGetValue(TA key, out TB value)
        {
            return _aToB.TryGetValue(key, out value);
        }

        public bool TryGetValue(TB key, out TA value)
        {
            return _bToA.TryGetValue(key, out value);
        }
    }
}
