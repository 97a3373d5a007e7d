/*
 * Identifies an injection by its VariablesType and index, with value equality and a sort order.
 * Equality and hashing use both fields directly. The ordering first maps each VariablesType
 * through Converters to an injection type and sub-injection. It then orders by
 * InjectionOrderComparer with the indices and breaks ties by sub-injection. All relational
 * operators route through Compare, and ==/!= route through Equals.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    public class InjectionKey : IComparable<InjectionKey>
    {
        /// <summary>
        /// Computed once in the constructor from the two get-only fields, so it stays consistent
        /// with Equals.
        /// </summary>
        private readonly int _hashCode;

        public VariablesType VariablesType { get; }
        public int Index { get; }

        public InjectionKey(VariablesType variablesType, int index)
        {
            VariablesType = variablesType;
            Index = index;
            _hashCode = -1654001171;
            _hashCode = (_hashCode * -1521134295) + variablesType.GetHashCode();
            _hashCode = (_hashCode * -1521134295) + Index.GetHashCode();
        }

        public int CompareTo(InjectionKey other)
        {
            return Compare(this, other);
        }

        /// <summary>
        /// Both keys must be non-null because their VariablesType is read immediately. When the
        /// injection order ties, for example for the same injection type and index, the
        /// NamedSubInjection comparison decides the result.
        /// </summary>
        public static int Compare(InjectionKey first, InjectionKey second)
        {
            var firstInjectionType = Converters.ToInjectionTypeAndSubInjection(first.VariablesType);
            var secondInjectionType = Converters.ToInjectionTypeAndSubInjection(second.VariablesType);

            var injectionOrderResult = InjectionOrderComparer.Compare(
                firstInjectionType.InjectionType,
                first.Index,
                secondInjectionType.InjectionType,
                second.Index);

            return injectionOrderResult == 0
                ? firstInjectionType.NamedSubInjection.CompareTo(secondInjectionType.NamedSubInjection)
                : injectionOrderResult;
        }

        /// <summary>
        /// Matches only another InjectionKey with the same VariablesType and Index. It does not
        /// consult Compare, so a zero from Compare need not mean equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return
                obj is InjectionKey o &&
                VariablesType == o.VariablesType &&
                Index == o.Index;
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        public override string ToString()
        {
            // Uses the current culture, so the text is for display and logs, not for parsing.
            return string.Format(CultureInfo.CurrentCulture, "VariablesType={0}, Index={1}", VariablesType, Index);
        }

        public static bool operator ==(InjectionKey first, InjectionKey second)
        {
            // The static object.Equals makes two nulls equal and a null against a key unequal
            // before it calls the override.
            return Equals(first, second);
        }

        public static bool operator !=(InjectionKey first, InjectionKey second)
        {
            return !Equals(first, second);
        }

        public static bool operator <(InjectionKey first, InjectionKey second)
        {
            // Unlike ==, these operators throw on a null operand because Compare reads its
            // properties.
            return Compare(first, second) < 0;
        }

        public static bool operator >(InjectionKey first, InjectionKey second)
        {
            return Compare(first, second) > 0;
        }

        public static bool operator <=(InjectionKey first, InjectionKey second)
        {
            return Compare(first, second) <= 0;
        }

        public static bool operator >=(InjectionKey first, InjectionKey second)
        {
            return Compare(first, second) >= 0;
        }
    }
}
