/*
 * Validates a value by converting it with a Transform delegate and passing the result to a
 * validator for the target type.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class TransformingValidator<TFrom, TTo> : IValidator<TFrom>
    {
        public TransformingValidator([NotNull] Func<TFrom, TTo> transform, [NotNull] IValidator<TTo> validator)
        {
            Transform = transform ?? throw new ArgumentNullException(nameof(transform));
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        private Func<TFrom, TTo> Transform { get; }

        private IValidator<TTo> Validator { get; }

        public IEnumerable<ValidationError> Validate(TFrom value)
        {
            // Transform runs on every call, and any exception it throws reaches the caller
            // unhandled.
            var transformed = Transform(value);
            return Validator.Validate(transformed);
        }
    }
}
