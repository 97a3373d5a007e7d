/*
 * Validates a classification name in two stages. It first asks a callback whether the name is
 * already used by another classification, and returns a failed result with problem type Custom if
 * so. Otherwise it applies a ValidationString check built from the given empty-string flag and
 * maximum length.
 */
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    public interface IClassificationNameValidationCallback
    {
        bool ClassificationNameAlreadyExists(string newValue);
    }

    internal sealed class ClassificationNameValidation
    {
        private readonly IClassificationNameValidationCallback _callback;
        private readonly ValidationString _validation;

        public ClassificationNameValidation(bool allowEmptyString, int maxLength, IClassificationNameValidationCallback callback)
        {
            _validation = new ValidationString(allowEmptyString, maxLength);
            _callback = callback;
        }

        public StringValidationResult Validate(string newValue)
        {
            // The duplicate check runs first, so a name that is both duplicated and too long is
            // reported only as Custom.
            if (_callback.ClassificationNameAlreadyExists(newValue))
            {
                return new StringValidationResult(false, false, ClassificationNameRowViewModel.ClassificationNameMaxLength, StringValidationProblemType.Custom);
            }

            return _validation.Validate(newValue);
        }
    }
}
