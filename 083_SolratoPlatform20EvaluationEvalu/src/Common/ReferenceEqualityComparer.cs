/*
 * Compares items by object identity, ignoring any overridden Equals. It hashes with the runtime
 * identity hash, so equality and hashing stay consistent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    public sealed class ReferenceEqualityComparer<T> : IEqualityComparer<T>
    {
        public bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
