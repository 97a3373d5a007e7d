/*
 * A shared validator for solution names. It accepts valid names and blank ones, and rejects any
 * other name with one invalid-character message.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Validates solution names, accepting empty names.
    /// </summary>
    public sealed class SolutionAllowEmptyValidator : IValidator<Solution>
    {
        /// <summary>
        /// Returns the single instance.
        /// </summary>
        public static SolutionAllowEmptyValidator Instance { get; } = new();

        SolutionAllowEmptyValidator()
        {
        }

        /// <inheritdoc/>
        public IEnumerable<ValidationError> Validate(Solution value)
        {
            if (value.IsValid)
            {
                return ValidationErrors.NoErrors;
            }

            // Null, empty or whitespace-only text passes here, whereas SolutionValidator rejects
            // it.
            if (string.IsNullOrWhiteSpace((string)value))
            {
                return ValidationErrors.NoErrors;
            }

            // There is no separate length message, so an over-long name that fails IsValid also
            // gets this text.
            return ValidationErrors.ErrorsFromMessages("Solution name contains invalid character, such as quotes (\")");
        }
    }
}
