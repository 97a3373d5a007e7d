/*
 * Wraps an int as a prediction key with value equality, so two keys holding the same number
 * compare equal and hash alike.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    internal readonly struct IntegerPredictKey : IPredictKey, IEquatable<IntegerPredictKey>
    {
        private readonly int _number;

        public IntegerPredictKey(int number)
        {
            _number = number;
        }

        public bool Equals(IntegerPredictKey other)
        {
            return _number == other._number;
        }

        public override bool Equals(object obj)
        {
            return obj is IntegerPredictKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            // The number itself serves as the hash, which stays consistent with Equals because
            // both look only at the number.
            return _number;
        }

        public static bool operator==(IntegerPredictKey left, IntegerPredictKey right)
        {
            return left.Equals(right);
        }

        public static bool operator!=(IntegerPredictKey left, IntegerPredictKey right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            // Invariant culture keeps the text the same on every machine, so a negative number
            // always uses the invariant minus sign whatever the current culture is.
            return _number.ToString(CultureInfo.InvariantCulture);
        }

        public int ToNumber()
        {
            return _number;
        }
    }
}
