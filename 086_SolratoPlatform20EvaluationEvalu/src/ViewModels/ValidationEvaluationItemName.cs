/*
 * Validates a proposed evaluation item name. The name is trimmed, checked by ValidationString with
 * a 100-character maximum, and then compared without regard to case against the names of all other
 * providers. The static method turns a failed result into the message shown to the user.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    public class ValidationEvaluationItemName
    {
        /// <summary>
        /// This limit is passed to ValidationString and is also reported in the AlreadyExists
        /// result.
        /// </summary>
        public const int MaxLength = 100;

        private readonly ValidationString _validationString;
        private readonly IEvaluationItemNameProviders _nameProviders;

        public ValidationEvaluationItemName(IEvaluationItemNameProviders nameProviders)
        {
            _validationString = new ValidationString(MaxLength);
            _nameProviders = nameProviders;
        }

        public StringValidationResult Validate(IEvaluationItemNameProvider currentProvider, string newValue) {
            // Surrounding whitespace is ignored, so " Run " is checked as "Run". A null value
            // throws here.
            return ValidateTrimmed(currentProvider, newValue.Trim());
        }

        private StringValidationResult ValidateTrimmed(IEvaluationItemNameProvider currentProvider, string trimmedValue) {
            // If this result is valid, it is also the value returned at the end.
            var  sizeValidationResult = _validationString.ValidateInvalidFileNameCharacters(trimmedValue);
            if (!sizeValidationResult.IsValid) {
                return sizeValidationResult;
            }

            // The current provider is excluded, so keeping a name or changing only its case
            // passes. For example, "run a" fails if another item is named "Run A".
            if (_nameProviders.EvaluationItemNameProviders
                              .Where(p => p != currentProvider)
                              .Any(p => string.Equals(p.Name, trimmedValue, StringComparison.OrdinalIgnoreCase)))
            {
                return new StringValidationResult(false, false, MaxLength, StringValidationProblemType.AlreadyExists);
            }

            return sizeValidationResult;
        }

        public static string CreateEvaluationItemNameValidationErrorMessage(string name, StringValidationResult validationResult)
        {
            var validationProblem = validationResult.ValidationProblem;
            switch (validationProblem)
            {
                case StringValidationProblemType.TooShort:
                    return ValidationString.TooShortErrorMessage(validationResult.MinLength);

                case StringValidationProblemType.TooLong:
                    return ValidationString.TooLongErrorMessage(validationResult.MaxLength);

                case StringValidationProblemType.InvalidFileNameCharacters:
                    return ValidationString.ContainsInvalidCharactersErrorMessage(validationResult.InvalidCharacters);

                case StringValidationProblemType.AlreadyExists:
                    // The name is trimmed so the message matches the value that was actually
                    // validated.
                    return $"An item with the name '{name.Trim()}' already exists.";

            }
            // Any problem type other than the four handled above, including one that means no
            // problem, throws.
            throw new InvalidOperationException("Unhandled validation problem: " + validationProblem);
        }
    }
}
