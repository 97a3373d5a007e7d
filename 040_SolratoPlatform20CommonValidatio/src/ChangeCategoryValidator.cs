/*
 * Wraps one untyped validator, gives every error it reports a fixed category while keeping each
 * message, and exposes the wrapped validator through IHasInnerValidator.
 */
using System;
using System.Linq;
using Solrato.Platform16.Common.Validation;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    /// <summary>
    /// Changes the category of all errors that exist. No runtime penalty if there are no errors.
    /// </summary>
    [PublicAPI]
    public sealed class ChangeCategoryValidator : IValidator, IHasInnerValidator
    {
        public ChangeCategoryValidator([NotNull] IValidator validator, [NotNull] string category)
        {
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
            Category = category ?? throw new ArgumentNullException(nameof(category));
        }

        private IValidator Validator { get; }

        private string Category { get; }

        IValidator IHasInnerValidator.InternalValidator => Validator;

        public System.Collections.Generic.IEnumerable<ValidationError> Validate()
        {
            // The inner Validate runs now, but the relabelling Select is lazy and runs again on
            // each enumeration; an empty result is still a new sequence, not the shared NoErrors
            // instance.
            return Validator.Validate().Select(error => error.WithCategory(Category));
        }
    }
}
