/*
 * Checks that a string's length lies between Min and Max, both included, and returns one error
 * fixed at construction. The constructor rejects a negative min and a min above max.
 */
using System.Collections.Generic;
using System;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class StringLengthValidator : IValidator<string>
    {
        public StringLengthValidator(int min, int max)
        {
            if (min < 0)
            {
                throw new ArgumentException("min must be greater than or equal to 0");
            }

            if (min > max)
            {
                throw new ArgumentException("min must be less than or equal to max");
            }

            Min = min;
            Max = max;
            Error = new ValidationError($"Value must have between {min} and {max} characters.").AsEnumerable();
        }

        private int Min { get; }

        private int Max { get; }

        private IEnumerable<ValidationError> Error { get; }

        public IEnumerable<ValidationError> Validate(string value)
        {
            // For example, with 2 and 5, "a" and "abcdef" fail while "ab" and "abcde" pass; the
            // value must be non-null, since Length is read directly.
            if (value.Length < Min || value.Length > Max)
            {
                return Error;
            }

            return ValidationErrors.NoErrors;
        }
    }
}
