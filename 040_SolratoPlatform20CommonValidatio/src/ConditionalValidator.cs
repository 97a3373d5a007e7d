/*
 * Skips a wrapped validator unless a parameterless Condition delegate returns true at the moment
 * of validation. The generic form forwards the value, and the untyped form forwards nothing.
 * Condition is evaluated on each call rather than at construction, so it can follow changing
 * outside state; when it is false, the wrapped validator is never invoked. Both forms expose the
 * wrapped validator through IHasInnerValidator.
 */
using System.Collections.Generic;
using Solrato.Platform16.Common.Validation;
using System;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class ConditionalValidator<T> : IValidator<T>, IHasInnerValidator<T>
    {
        public ConditionalValidator([NotNull] IValidator<T> validator, [NotNull] Func<bool> condition)
        {
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
            Condition = condition ?? throw new ArgumentNullException(nameof(condition));
        }

        private IValidator<T> Validator { get; }

        private Func<bool> Condition { get; }

        IValidator<T> IHasInnerValidator<T>.InternalValidator => Validator;

        public IEnumerable<ValidationError> Validate(T value)
        {
            // A false condition returns the shared NoErrors instance, which
            // AggregateErrorsEfficiently skips by reference.
            if (!Condition())
            {
                return ValidationErrors.NoErrors;
            }

            return Validator.Validate(value);
        }
    }

    [PublicAPI]
    public sealed class ConditionalValidator : IValidator, IHasInnerValidator
    {
        public ConditionalValidator([NotNull] IValidator validator, [NotNull] Func<bool> condition)
        {
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
            Condition = condition ?? throw new ArgumentNullException(nameof(condition));
        }

        private IValidator Validator { get; }

        private Func<bool> Condition { get; }

        IValidator IHasInnerValidator.InternalValidator => Validator;

        public IEnumerable<ValidationError> Validate()
        {
            if (!Condition())
            {
                return ValidationErrors.NoErrors;
            }

            return Validator.Validate();
        }
    }
}
