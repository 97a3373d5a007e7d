/*
 * Wraps an expression string held in invariant culture as one result-table cell. The constructor
 * derives a display string for the current culture and, when the whole text parses as a number, a
 * numeric value. Ordering puts numeric values first, compared by number. Non-numeric values follow
 * in natural string order. Equality and hashing use only the ordinal invariant text.
 */
using System;
using System.Globalization;
using System.Threading;
using Solrato.Platform20.Common.Comparer;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public readonly struct ExpressionColumnValue : IComparable, IEquatable<ExpressionColumnValue>
    {
        private readonly string _expressionInvariantCulture;
        private readonly string _expressionCurrentCulture;
        private readonly double? _numericValue;

        public bool IsNumeric => _numericValue.HasValue;

        public ExpressionColumnValue(string expressionInvariantCulture)
        {
            _expressionInvariantCulture = expressionInvariantCulture;
            // The thread culture is read once here. A later culture change does not alter what
            // ToString returns.
            _expressionCurrentCulture = ConvertToCurrentCultureWithoutNaN(expressionInvariantCulture);
            // NumberStyles.Any with invariant culture also accepts exponents and thousands
            // separators, so "1.5e3" becomes 1500. "NaN" parses to double.NaN, so it counts as
            // numeric although its display text is empty. A null or unparsable string leaves the
            // value null.
            _numericValue = double.TryParse(
                expressionInvariantCulture,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out var result)
                ? result
                : null;
        }

        public int CompareTo(object obj)
        {
            // Identical invariant text returns 0 before any numeric test. Objects of another type,
            // including a plain string, also compare as equal.
            if (obj is not ExpressionColumnValue other || _expressionInvariantCulture == other._expressionInvariantCulture)
            {
                return 0;
            }

            if (IsNumeric)
            {
                if (!other.IsNumeric)
                {
                    // A numeric value sorts before an empty or non-numeric value.
                    return -1;
                }

                // Non-emtpy numeric values are compared by their numeric representation.
                return _numericValue.GetValueOrDefault().CompareTo(other._numericValue.GetValueOrDefault());
            }

            // Reaching here means this value is not numeric.
            if (other.IsNumeric)
            {
                // An empty or non-numeric value sorts after a numeric value.
                return 1;
            }

            // Neither value can be interpreted as numeric, so compare as strings/expressions.
            return NaturalSortComparer.Default.Compare(_expressionInvariantCulture, other._expressionInvariantCulture);
        }

        /// <summary>
        /// Returns the numeric value of this expression or <c>null</c>.
        /// </summary>
        /// <returns>The numeric value of this expression or <c>null</c>.</returns>
        public double? ToNumericValue()
        {
            return _numericValue;
        }

        public override string ToString()
        {
            return _expressionCurrentCulture;
        }

        public bool Equals(ExpressionColumnValue other)
        {
            // Ordinal text equality means "1.0" and "1" are unequal, even though CompareTo ranks
            // them equal by number.
            return string.Equals(_expressionInvariantCulture, other._expressionInvariantCulture, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return obj is ExpressionColumnValue other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashing the same invariant text keeps the hash consistent with Equals.
            return _expressionInvariantCulture?.GetHashCode() ?? 0;
        }

        public static bool operator ==(ExpressionColumnValue left, ExpressionColumnValue right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ExpressionColumnValue left, ExpressionColumnValue right)
        {
            return !left.Equals(right);
        }

        private static string ConvertToCurrentCultureWithoutNaN(string expressionInvariantCulture)
        {
            // A null or empty expression, or one containing "NaN" anywhere in any letter case,
            // shows as an empty string.
            if (string.IsNullOrEmpty(expressionInvariantCulture) ||
                expressionInvariantCulture.IndexOf("NaN", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return string.Empty;
            }

            // Only dots are swapped, and every dot in the expression is swapped. In a comma
            // culture "1.5" shows as "1,5"; other cultures keep the invariant text.
            return IsCurrentDecimalSeparatorComma ? expressionInvariantCulture.Replace(".", ",") : expressionInvariantCulture;
        }

        private static bool IsCurrentDecimalSeparatorComma =>
            string.Equals(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator, ",", StringComparison.Ordinal);
    }
}
