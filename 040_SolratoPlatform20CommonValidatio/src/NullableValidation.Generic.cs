/*
 * Lets a validator for a value type check its nullable form. A null value yields the configured
 * null error, and a present value is unwrapped and passed to the inner validator.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class NullableValidation<TValue> : IValidator<TValue?> where TValue : struct
    {
        public NullableValidation([NotNull] IValidator<TValue> validator, [CanBeNull] string errorWhenNull)
        {
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
            // A null errorWhenNull, such as NullableValidation.NoErrorWhenNull, lets null values
            // pass with no errors.
            ErrorWhenNull = errorWhenNull != null
                ? errorWhenNull.AsErrorEnumerable()
                : ValidationErrors.NoErrors;
        }

        private IValidator<TValue> Validator { get; }

        private IEnumerable<ValidationError> ErrorWhenNull { get; }

        public IEnumerable<ValidationError> Validate(TValue? value)
        {
            return value == null
                ? ErrorWhenNull
                : Validator.Validate(value.Value);
        }
    }
}
