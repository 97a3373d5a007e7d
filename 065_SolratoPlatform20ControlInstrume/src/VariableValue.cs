/*
 * Holds a value tagged with its VariableType; two values are equal only when both the type and the
 * boxed value match. Implicit conversions build Number values from double and double? and String
 * values from string.
 */
using System;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public struct VariableValue : IEquatable<VariableValue>
    {
        public VariableValue(double? value)
            : this(VariableType.Number, value) { }

        public VariableValue(string value)
            : this(VariableType.String, value) { }

        /// <summary>
        /// Stores the type and value as given, without checking that they match.
        /// </summary>
        public VariableValue(VariableType type, object value)
        {
            this.Type = type;
            this.Value = value;
        }

        public VariableType Type { get; }

        public object Value { get; }

        public override bool Equals(object obj)
        {
            return obj is VariableValue value && Equals(value);
        }

        public bool Equals(VariableValue other)
        {
            // The default object comparer handles nulls and compares boxed doubles by value.
            return this.Type == other.Type && System.Collections.Generic.EqualityComparer<object>.Default.Equals(this.Value, other.Value);
        }

        public override int GetHashCode()
        {
            // Combines type and value so equal values produce equal hashes.
            var hashCode = 1265339359;
            hashCode = hashCode * -1521134295 + this.Type.GetHashCode();
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<object>.Default.GetHashCode(this.Value);
            return hashCode;
        }

        public static bool operator ==(VariableValue left, VariableValue right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(VariableValue left, VariableValue right)
        {
            return !(left == right);
        }

        public static implicit operator VariableValue(double? value) => new VariableValue(value);

        /// <summary>
        /// Goes through the double? constructor, giving a Number value.
        /// </summary>
        public static implicit operator VariableValue(double value) => new VariableValue(value);

        public static implicit operator VariableValue(string value) => new VariableValue(value);

        public override string ToString()
        {
            // Produces text such as '3.5' (Number); a null value shows as empty quotes.
            return FormattableString.Invariant($"'{this.Value}' ({this.Type})");
        }
    }
}
