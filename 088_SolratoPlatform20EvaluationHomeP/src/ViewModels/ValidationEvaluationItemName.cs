/*
 * Validates a proposed evaluation item name. The value is trimmed and checked for characters that
 * are invalid in file names, through a ValidationString configured with MaxLength. It is then
 * checked for uniqueness, ignoring case, against the names of the other injected name providers. A
 * static helper turns a failed result into a user-facing message.
 */
using System;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using System.Linq;

namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels
{
    public class ValidationEvaluationItemName
    {
        private readonly ValidationString _validationString;
        private readonly IEvaluationItemNameProviders _nameProviders;

        public ValidationEvaluationItemName(IEvaluationItemNameProviders nameProviders)
        {
            _validationString = new ValidationString(MaxLength);
            _nameProviders = nameProviders;
        }

        /// <summary>
        /// newValue must not be null, since Trim is called on it; leading and trailing spaces never
        /// count, so ' Sample ' is validated as 'Sample'.
        /// </summary>
        public StringValidationResult Validate(IEvaluationItemNameProvider currentProvider, string newValue)
        {
            var trimmedValue = newValue.Trim();
            return ValidateTrimmed(currentProvider, trimmedValue);
        }

        private StringValidationResult ValidateTrimmed(IEvaluationItemNameProvider currentProvider, string trimmedValue)
        {
            // A character problem is returned at once, and the uniqueness check is skipped.
            var validationResult = _validationString.ValidateInvalidFileNameCharacters(trimmedValue);
            if (!validationResult.IsValid)
            {
                return validationResult;
            }

            // If name can be used, check if it is unique. The currently renamed object must be ignored because the comparison is "itself" if not changed.
            var hasOtherNameProvider = _nameProviders.EvaluationItemNameProviders
                .Where(p => p != currentProvider)
                .Any(p => string.Equals(p.Name, trimmedValue, StringComparison.OrdinalIgnoreCase));
            // The comparison is ordinal and case-insensitive, so 'Sample' collides with an
            // existing 'SAMPLE'. The item being renamed is excluded by reference, so keeping its
            // own name passes.
            if (hasOtherNameProvider)
            {
                return new StringValidationResult(false, false, MaxLength, StringValidationProblemType.NotUnique);
            }

            return validationResult;
        }

        /// <summary>
        /// The name is trimmed again here so the message quotes it as it was checked; any problem
        /// type not listed throws InvalidOperationException.
        /// </summary>
        public static string CreateEvaluationItemNameValidationErrorMessage(string name, StringValidationResult validationResult)
        {
            var validationProblem = validationResult.ValidationProblem;
            switch (validationProblem)
            {
                case StringValidationProblemType.TooShort:
                    return ValidationString.TooShortErrorMessage(validationResult.MinLength);
                case StringValidationProblemType.TooLong:
                    return ValidationString.TooLongErrorMessage(validationResult.MaxLength);
                case StringValidationProblemType.ContainsInvalidCharacters:
                    return ValidationString.ContainsInvalidCharactersErrorMessage(validationResult.InvalidCharacters);
                case StringValidationProblemType.NotUnique:
                    return "An item with the name '" + name.Trim() + "' already exists.";
                default:
                    throw new InvalidOperationException("Unhandled validation problem: " + validationProblem);
            }
        }

        /// <summary>
        /// Configures the ValidationString and is also passed into the NotUnique result.
        /// </summary>
        public const int MaxLength = 100;
    }
}
