using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    /// <summary>
    /// A string check followed by a formula check. Empty strings are not allowed.
    /// </summary>
    internal class ValidationFormula : ValidationString
    {
        public ValidationFormula(int maxLength) : base(false, maxLength)
        { }
        
        public StringValidationResult ValidateFormula(string newValue, bool formulaOK)
        {
            var validateString = base.Validate(newValue);

            // InvalidFormula is reported only when the string itself passed, so length and
            // character problems take precedence.
            if (validateString.IsValid && !formulaOK)
            {
                return new StringValidationResult(false, AllowEmptyString, MaxLength, StringValidationProblemType.InvalidFormula);
            }
            return validateString;
        }
    }
}
