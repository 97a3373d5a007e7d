/*
 * Decides whether two collections of user-defined variables hold the same entries, matched by key
 * regardless of order. Null collections are equal only to each other, and collections of different
 * sizes are unequal. Matching entries must agree on IsText and on the value that IsText selects.
 * Hashing is constant, so the comparer suits equality checks such as IsVariableUserDefined.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal sealed class UserDefinedComparer : IEqualityComparer<IReadOnlyCollection<IUserDefined>>
    {
        [SuppressMessage("Microsoft.Security",
          "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
          Justification = "The type is immutable.")]
        public static UserDefinedComparer Default { get { return new UserDefinedComparer(); } }

        private UserDefinedComparer()
        {
        }

        public bool Equals(IReadOnlyCollection<IUserDefined> x, IReadOnlyCollection<IUserDefined> y)
        {
            var xIsNull = x == null;
            var yIsNull = y == null;
            if (xIsNull && yIsNull)
            {
                return true;
            }

            if (xIsNull || yIsNull)
            {
                return false;
            }

            // The count check runs first, so the key lookup below only has to find every x entry
            // in y.
            if (!Equals(x.Count, y.Count))
            {
                return false;
            }

            // The keys in y must be unique and non-null, because ToDictionary throws on a
            // duplicate or null key.
            var yDict = y.ToDictionary(u => u.Key, u => u);
            foreach (var userDefined in x)
            {
                // An x key missing from y, or a matching entry with a different value, makes the
                // collections unequal immediately.
                if (!yDict.TryGetValue(userDefined.Key, out var yUserDefined)
                    || !Equals(userDefined, yUserDefined))
                {
                    return false;
                }
            }

            return true;
        }

        public int GetHashCode(IReadOnlyCollection<IUserDefined> obj)
        {
            // We're not using this, so any constant works.
            return 0;
        }

        /// <summary>
        /// Text entries compare TextValue ordinally. Numeric entries compare boxed NumericalValue,
        /// so two nulls are equal, and 1.5 against null is not.
        /// </summary>
        private static bool Equals(IUserDefined x, IUserDefined y)
        {
            if (!Equals(x.IsText, y.IsText))
            {
                return false;
            }

            return x.IsText
                ? string.Equals(x.TextValue, y.TextValue)
                : Equals(x.NumericalValue, y.NumericalValue);
        }
    }
}
