/*
 * A shared validator for solution names that returns at most one error. There is none when IsValid
 * holds. Otherwise the message is chosen in order: blank text, then a length over the limit, then
 * invalid characters.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Validates solution names.
    /// </summary>
    public sealed class SolutionValidator : IValidator<Solution>
    {
        /// <summary>
        /// The limit only chooses the message for names that already failed IsValid. An invalid
        /// 51-character name gets the length message, and an invalid 50-character name gets the
        /// invalid-character message.
        /// </summary>
        const int MaxSolutionNameLength = 50;

        /// <summary>
        /// Returns the single instance.
        /// </summary>
        public static SolutionValidator Instance { get; } = new();

        SolutionValidator()
        {
        }

        /// <inheritdoc/>
        public IEnumerable<ValidationError> Validate(Solution value)
        {
            if (value.IsValid)
            {
                return ValidationErrors.NoErrors;
            }

            // Blank text is tested before length, so a whitespace-only name always gets the
            // alphanumeric message.
            if (string.IsNullOrWhiteSpace((string)value))
            {
                return ValidationErrors.ErrorsFromMessages(
                    "Solution names must consist of at least one alpha-numerical character");
            }

            if (value.SolutionName.Length > MaxSolutionNameLength)
            {
                return ValidationErrors.ErrorsFromMessages(
                    "Solution name must contains max " + MaxSolutionNameLength.ToString() + " characters");
            }

            return ValidationErrors.ErrorsFromMessages("Solution name contains invalid character, such as quotes (\")");
        }
    }
}
