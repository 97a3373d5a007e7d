/*
 * Immutable pair of a data object and a value with value equality: two pairs are equal when both
 * Data and Value are equal under the default equality comparers for their types.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System;
    using System.Collections.Generic;

    public readonly struct TransformParameters<TData, TType> : IEquatable<TransformParameters<TData, TType>>
    {
        public TransformParameters(TData data, TType value)
        {
            this.Data = data;
            this.Value = value;
        }

        public TData Data { get; }

        public TType Value { get; }

        #region Obvious

        public override bool Equals(object obj)
        {
            if (obj is TransformParameters<TData, TType> parameters)
                return Equals(parameters);

            return false;
        }

        public bool Equals(TransformParameters<TData, TType> other)
        {
            // The default comparers accept null, so two pairs with null Data and equal Value
            // compare equal; reference types without their own Equals compare by reference.
            return EqualityComparer<TData>.Default.Equals(this.Data, other.Data) && EqualityComparer<TType>.Default.Equals(this.Value, other.Value);
        }

        public override int GetHashCode()
        {
            var hashCode = -1084955913;
            // A null Data or Value adds 0 here instead of throwing.
            hashCode = (hashCode * -1521134295) + EqualityComparer<TData>.Default.GetHashCode(this.Data);
            hashCode = (hashCode * -1521134295) + EqualityComparer<TType>.Default.GetHashCode(this.Value);
            return hashCode;
        }

        public static bool operator ==(TransformParameters<TData, TType> left, TransformParameters<TData, TType> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TransformParameters<TData, TType> left, TransformParameters<TData, TType> right)
        {
            return !(left == right);
        }

        #endregion
    }
}
