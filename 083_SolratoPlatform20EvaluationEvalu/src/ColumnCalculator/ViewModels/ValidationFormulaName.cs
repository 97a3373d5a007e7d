using System;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    /// <summary>
    /// Validates a formula column name: string rules first, then uniqueness among existing
    /// captions.
    /// </summary>
    internal class ValidationFormulaName : ValidationString
    {
        public ValidationFormulaName(int maxLength)
            : base(false, maxLength)
        {
        }

        public StringValidationResult ValidateFormulaName(IColumnCalculator calculator, string newValue)
        {
            // Both the length check and the duplicate check use the trimmed name. Leading and
            // trailing spaces therefore never create a distinct name.
            var validateString = base.Validate(newValue.Trim());

            if (!validateString.IsValid)
            {
                return validateString;
            }

            // The calculator must be non-null here.
            if (calculator.DoColumnCaptionExist(newValue.Trim()))
            {
                return new StringValidationResult(false, false, MaxLength, StringValidationProblemType.CaptionAlreadyExists);
            }

            return validateString;
        }

        internal static string CreateFormulaNameValidationErrorMessage(StringValidationProblemType problemType, 
                                                                       int minLength, 
                                                                       int maxLength,
                                                                       string columnCaption)
        {
            // Only name-related problem types are handled. Any other type throws, so adding new
            // problem types to a name validator requires a case here.
            switch (problemType)
            {
                case StringValidationProblemType.TooShort:
                    return TooShortErrorMessage(minLength);

                case StringValidationProblemType.TooLong:
                    return TooLongErrorMessage(maxLength);

                case StringValidationProblemType.ContailsInvalidCharacters:
                    return ContainsInvalidCharactersErrorMessage();

                case StringValidationProblemType.CaptionAlreadyExists:
                    // The name is quoted trimmed to match what was actually compared.
                    return "A formula with the name '" + columnCaption.Trim() + "' already exists.";

                default:
                    throw new ArgumentOutOfRangeException(nameof(problemType), problemType, null);
            }

        }
    }
}
