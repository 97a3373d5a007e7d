/*
 * Wraps a string as an IKey whose equality and hash follow the string's own, so keys built from
 * equal text match in hashed collections.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class StringKey : IKey
    {
        private readonly string _value;
        private readonly int _hash;
        public StringKey(string value)
        {
            _value = value;
            // The hash is computed once here, and a null value throws at construction.
            _hash = value.GetHashCode();
        }

        public string AsString()
        {
            return _value;
        }
        public override string ToString()
        {
            return AsString();
        }
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            var key = obj as StringKey;
            if (key == null)
                return false;

            // Comparing the cached hashes first rejects most unequal keys cheaply, before the
            // ordinal string comparison.
            return _hash == key._hash && _value.Equals(key._value);
        }
        public override int GetHashCode()
        {
            return _hash;
        }
    }
}
