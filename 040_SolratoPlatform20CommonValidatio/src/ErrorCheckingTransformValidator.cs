using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    /// <summary>
    /// Runs a validator on the original object. If any error are found then returns those errors.
    /// If no errors are found then creates a new object with the transform method and returns the errors from the evaluation of that object.
    /// </summary>
    [PublicAPI]
    public sealed class ErrorCheckingTransformValidator<TFrom, TTo> : IValidator<TFrom>
    {
        public ErrorCheckingTransformValidator(
            [NotNull] IValidator<TFrom> preTransformValidation,
            [NotNull] Func<TFrom, TTo> transform,
            [NotNull] IValidator<TTo> postTransformValidator)
        {
            PreTransformValidation = preTransformValidation ?? throw new ArgumentNullException(nameof(preTransformValidation));
            Transform = transform ?? throw new ArgumentNullException(nameof(transform));
            PostTransformValidator = postTransformValidator ?? throw new ArgumentNullException(nameof(postTransformValidator));
        }

        private IValidator<TFrom> PreTransformValidation { get; }

        private Func<TFrom, TTo> Transform { get; }

        private IValidator<TTo> PostTransformValidator { get; }

        public IEnumerable<ValidationError> Validate(TFrom value)
        {
            // The pre-check result is enumerated by Any and may be enumerated again by the caller,
            // so a lazy inner result runs twice.
            IEnumerable<ValidationError> preTransformErrors = PreTransformValidation.Validate(value);
            // The transform runs only for input that passed the first check, so it may assume that
            // input is valid.
            if (preTransformErrors.Any())
            {
                return preTransformErrors;
            }

            // Exceptions thrown by the transform propagate to the caller.
            return PostTransformValidator.Validate(Transform(value));
        }
    }
}
