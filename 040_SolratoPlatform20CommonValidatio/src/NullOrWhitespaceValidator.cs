/*
 * Returns one error, fixed at construction, when a string is null, empty or only whitespace, and
 * returns the shared NoErrors otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class NullOrWhitespaceValidator : IValidator<string>
    {
        public NullOrWhitespaceValidator(ValidationError error)
        {
            // The one-element sequence is built once and returned on every failing call.
            Error = error.AsEnumerable();
        }

        private IEnumerable<ValidationError> Error { get; }

        public IEnumerable<ValidationError> Validate(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return Error;
            }

            return ValidationErrors.NoErrors;
        }
    }
}
