/*
 * LINQ helpers that drop null or empty entries and decide whether a sequence holds more than one
 * distinct value. The public IsVariable overloads materialize the sequence once and compare every
 * element with the first one. Plain element types use object.Equals, while user-defined and
 * concentration sets go through a dedicated equality comparer.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The filter is lazy; both null and "" are removed.
        /// </summary>
        public static IEnumerable<string> SkipNullOrEmpty(this IEnumerable<string> values)
        {
            return values.Where(v => !string.IsNullOrEmpty(v));
        }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Nullable types do not feel clunky to nest")]
        public static IEnumerable<short> SkipNull(this IEnumerable<short?> values)
        {
            // Drops missing values and unwraps the rest, so the count can shrink but order is
            // kept.
            return values.Where(v => v.HasValue).Select(v => v.Value);
        }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Nullable types do not feel clunky to nest")]
        public static IEnumerable<float> SkipNull(this IEnumerable<float?> values)
        {
            return values.Where(v => v.HasValue).Select(v => v.Value);
        }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Nullable types do not feel clunky to nest")]
        public static IEnumerable<int> SkipNull(this IEnumerable<int?> values)
        {
            return values.Where(v => v.HasValue).Select(v => v.Value);
        }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Utility function to work with types like this")]
        public static IEnumerable<IEnumerable<float?>> SkipNullOrEmpty(this IEnumerable<IEnumerable<float?>> values)
        {
            // Removes null inner sequences and inner sequences with no elements; Any reads only
            // the first element of each inner sequence.
            return values.Where(v => v != null && v.Any());
        }

        /// <summary>
        /// True when at least two elements differ. For example {1, 1, 2} is variable, while {5, 5},
        /// a single element or an empty sequence count as constant.
        /// </summary>
        public static bool IsVariable<T>(this IEnumerable<T> values)
        {
            return !IsConstant(values);
        }

        private static bool IsConstant<T>(this IEnumerable<T> values)
        {
            // ToList enumerates the source exactly once, so a lazy or single-pass sequence is safe
            // to pass in.
            var valueList = values.ToList();
            if (!valueList.Any())
            {
                return true;
            }

            var first = valueList.First();
            // The static object.Equals treats two nulls as equal and null versus a value as
            // different, so {null, null} is constant.
            return valueList.All(v => Equals(v, first));
        }

        [SuppressMessage("Microsoft.Design",
         "CA1006:DoNotNestGenericTypesInMemberSignatures",
         Justification = "Utility function to work with types like this")]
        public static bool IsVariableUserDefined(
            this IEnumerable<IReadOnlyCollection<IUserDefined>> values)
        {
            // Equality of each user-defined set is decided by UserDefinedComparer, which matches
            // entries by key rather than by position.
            return IsVariable(values, UserDefinedComparer.Default);
        }

        [SuppressMessage("Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Utility function to work with types like this")]
        public static bool IsVariableConcentration(
            this IEnumerable<IEnumerable<float?>> values)
        {
            // Equality of each concentration series is decided by ConcentrationComparer.Default
            // instead of by reference.
            return IsVariable(values, ConcentrationComparer.Default);
        }


        private static bool IsVariable<T>(this IEnumerable<T> values, IEqualityComparer<T> comparer)
        {
            return !IsConstant(values, comparer);
        }

        /// <summary>
        /// Same rule as the comparer-free version: an empty input is constant, and otherwise every
        /// element must equal the first under the given comparer.
        /// </summary>
        private static bool IsConstant<T>(this IEnumerable<T> values, IEqualityComparer<T> comparer)
        {
            var valueList = values.ToList();
            if (!valueList.Any())
            {
                return true;
            }

            var first = valueList.First();
            return valueList.All(v => comparer.Equals(v, first));
        }
    }
}
