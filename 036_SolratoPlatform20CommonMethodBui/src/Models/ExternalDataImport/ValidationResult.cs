/*
 * Holds whether a validation failed, together with its message.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public class ValidationResult
    {
        public ValidationResult(bool hasValidationError, string validationMessage)
        {
            HasValidationError = hasValidationError;
            ValidationMessage = validationMessage;
        }

        public bool HasValidationError { get; private set; }
        public string ValidationMessage { get; private set; }
    }
}
