/*
 * Validates a start value string: it first applies the base string checks with the given maximum
 * length and empty strings disallowed, then rejects any value containing "nan" as Invalid, and
 * rejects base-valid values that the caller found unusable as Incomplete.
 */
using System.Globalization;
using Solrato.Platform20.Common.Validation;
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal class InitialValueValidation : ValidationString
    {
        public InitialValueValidation(int maxLength) : base(false, maxLength)
        {
        }

        /// <summary>
        /// newValue must not be null, because ToLower is called on it. valueOK is the caller's
        /// expression check, so "abc" may pass the base string checks and still come back
        /// Incomplete.
        /// </summary>
        public StringValidationResult ValidateInitialValue(string newValue, bool valueOK)
        {
            var validationResult = Validate(newValue);

            // The "nan" test runs after the base validation and overrides its result in any case,
            // including inside longer text such as "1+nan".
            if (newValue.ToLower(CultureInfo.CurrentCulture).Contains("nan"))
            {
                return new StringValidationResult(false, AllowEmptyString, MaxLength, StringValidationProblemType.Invalid);
            }

            if (validationResult.IsValid && !valueOK)
            {
                return new StringValidationResult(false, AllowEmptyString, MaxLength, StringValidationProblemType.Incomplete);
            }
            return validationResult;
        }
    }
}
