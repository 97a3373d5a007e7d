/*
 * Checks a comparable value against one fixed limit, in the direction chosen by a LimitCheck
 * value, and returns at most one error. GreaterThanOrEqualTo fails below the limit,
 * LessThanOrEqualTo fails above it, Equal fails on any other value, and OrMoreExclusive also fails
 * on the limit itself. For example, with limit 5, the value 5 passes GreaterThanOrEqualTo but
 * fails OrMoreExclusive, while 6 passes both.
 */
using System.Collections.Generic;
using System;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    /// <summary>
    /// One-sided bound; the limit itself is allowed except for OrMoreExclusive (Equal allows only the limit).
    /// </summary>
    [PublicAPI]
    public class LimitValidator<TValue> : IValidator<TValue> where TValue : IComparable<TValue>
    {
        public LimitValidator(LimitCheck checkType, TValue limit)
        {
            CheckType = checkType;
            Limit = limit;
        }

        private LimitCheck CheckType { get; }

        private TValue Limit { get; }

        public IEnumerable<ValidationError> Validate(TValue value)
        {
            // Only the check named by CheckType is tested; any other LimitCheck value yields
            // no errors.
            if (CheckType == LimitCheck.GreaterThanOrEqualTo && value.CompareTo(Limit) < 0)
            {
                // Each failing branch builds a new one-element array on every call and quotes
                // Limit in the message.
                return new ValidationError($"Value is too low. Enter a value {Limit} or higher.").AsEnumerable();
            }

            if (CheckType == LimitCheck.LessThanOrEqualTo && value.CompareTo(Limit) > 0)
            {
                return new ValidationError($"Value is too high. Enter a value {Limit} or lower.").AsEnumerable();
            }

            if (CheckType == LimitCheck.Equal && value.CompareTo(Limit) != 0)
            {
                return new ValidationError($"Enter the value {Limit}.").AsEnumerable();
            }

            if (CheckType == LimitCheck.OrMoreExclusive && value.CompareTo(Limit) <= 0)
            {
                return new ValidationError($"Value is too low. Enter a value higher than {Limit}.").AsEnumerable();
            }

            return ValidationErrors.NoErrors;
        }
    }
}
