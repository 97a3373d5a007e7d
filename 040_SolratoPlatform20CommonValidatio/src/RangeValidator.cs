/*
 * Checks that a comparable value lies between Min and Max, both included, and returns one too-low
 * or too-high error that quotes both bounds.
 */
using System.Collections.Generic;
using System;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class RangeValidator<TValue> : IValidator<TValue> where TValue : IComparable<TValue>
    {
        public RangeValidator(TValue min, TValue max)
        {
            Min = min;
            Max = max;
            // Equal bounds are allowed and then accept only that one value.
            if (Min.CompareTo(Max) > 0)
            {
                throw new ArgumentException("min must be <= max");
            }
        }

        private TValue Min { get; }

        private TValue Max { get; }

        public IEnumerable<ValidationError> Validate(TValue value)
        {
            // For example, with 1 and 10, the value 0 is too low, 11 is too high, and both 1 and
            // 10 pass.
            if (value.CompareTo(Min) < 0)
            {
                return ValidationErrors.ErrorsFromMessages($"Value is too low. Enter a value between {Min} and {Max}.");
            }

            if (value.CompareTo(Max) > 0)
            {
                return ValidationErrors.ErrorsFromMessages($"Value is too high. Enter a value between {Min} and {Max}.");
            }

            return ValidationErrors.NoErrors;
        }
    }
}
