/*
 * Wraps a ValidationString built from the given empty-string flag and maximum length, and passes
 * each purpose value straight to it, with no duplicate check.
 */
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    internal sealed class ClassificationPurposeValidation
    {
        private readonly ValidationString _validation;

        public ClassificationPurposeValidation(bool allowEmptyString, int maxLength)
        {
            _validation = new ValidationString(allowEmptyString, maxLength);
        }

        public StringValidationResult Validate(string newValue)
        {
            return _validation.Validate(newValue);
        }
    }
}
