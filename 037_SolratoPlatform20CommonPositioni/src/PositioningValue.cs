/*
 * Wraps a value together with a Used flag, so that "not set" can be told apart from any real
 * value, including null or default. Values that are not used are equal to each other whatever
 * Value holds, and they sort after used values. The implicit conversion turns any plain T into a
 * used value, which is what makes the comparisons against T work.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.Positioning
{
    [DataContract]
    public struct PositioningValue<T> : IEquatable<PositioningValue<T>>, IComparable<PositioningValue<T>>
    {
        public PositioningValue(T value)
            :this()
        {
            Value = value;
            Used = true;
        }

        /// <summary>
        /// The bool parameter only gives this constructor a separate signature; its value is
        /// ignored.
        /// </summary>
        private PositioningValue(bool foo)
            : this()
        {
            Value = default(T);
            Used = false;
        }

        public static PositioningValue<T> NotUsed { get; } = new PositioningValue<T>(false);

        [DataMember]
        public T Value { get; private set; }

        [DataMember]
        public bool Used { get; private set; }

        /// <summary>
        /// A bare T is converted to a used value before comparing. A null obj matches neither type
        /// test and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is PositioningValue<T>)
            {
                var other = (PositioningValue<T>)obj;
                return Equals(other);
            }

            if (obj is T)
            {
                var values = (T)obj;
                return Equals((PositioningValue<T>)values);
            }

            return false;
        }

        public bool Equals(PositioningValue<T> other)
        {
            // Two unused values are equal without comparing Value.
            return Used == other.Used && (!Used || EqualityComparer<T>.Default.Equals(Value, other.Value));
        }

        public override int GetHashCode()
        {
            if (!Used)
            {
                return 0;
            }

            return EqualityComparer<T>.Default.GetHashCode(Value);
        }

        /// <summary>
        /// Used values come before unused ones. Two used values are compared with
        /// Comparer&lt;T&gt;.Default, so for double? a null sorts before any number.
        /// </summary>
        public int CompareTo(PositioningValue<T> other)
        {
            if (Equals(other))
            {
                return 0;
            }

            if (Used && !other.Used)
            {
                return -1;
            }

            if (!Used && other.Used)
            {
                return 1;
            }

            return Comparer<T>.Default.Compare(Value, other.Value);
        }

        public override string ToString()
        {
            if (!Used)
            {
                return "<not used>";
            }

            // A used value holding null prints "<null>", while an unused value prints "<not
            // used>".
            return Value != null ? Value.ToString() : "<null>";
        }

        public static bool operator ==(PositioningValue<T> a, PositioningValue<T> b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(PositioningValue<T> a, PositioningValue<T> b)
        {
            return !a.Equals(b);
        }

        public static bool operator ==(PositioningValue<T> a, T b)
        {
            return a.Equals((PositioningValue<T>)b);
        }

        public static bool operator !=(PositioningValue<T> a, T b)
        {
            return !a.Equals((PositioningValue<T>)b);
        }

        public static implicit operator PositioningValue<T>(T value)
        {
            return new PositioningValue<T>(value);
        }
    }
}
