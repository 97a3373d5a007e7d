/*
 * Wraps a string as a value-type prediction key. Equality and hashing follow the text with ordinal
 * comparison. A null text equals another null text and hashes to zero, as default instances do.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    internal readonly struct StringPredictKey : IPredictKey, IEquatable<StringPredictKey>
    {
        private readonly string _text;

        public StringPredictKey(string text) => _text = text;

        public bool Equals(StringPredictKey other) => _text == other._text;

        public override bool Equals(object obj)
        {
            if (obj is StringPredictKey) 
            {
                var other = (StringPredictKey)obj;
                return Equals(other);
            }

            return false;
        }

        public override int GetHashCode() => _text?.GetHashCode() ?? 0;

        public static bool operator ==(StringPredictKey left, StringPredictKey right) => left.Equals(right);

        public static bool operator !=(StringPredictKey left, StringPredictKey right) => !left.Equals(right);        

        public override string ToString() => _text;

        /// <summary>
        /// The number is only the text's hash code, so different texts can give the same number.
        /// </summary>
        public int ToNumber() => GetHashCode();
    }
}
