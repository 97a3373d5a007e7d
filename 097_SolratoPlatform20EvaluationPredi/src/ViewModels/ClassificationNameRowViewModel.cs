/*
 * Holds one editable row with a classification name and purpose, and validates the name for
 * emptiness, length and duplication with other rows. Every name change goes through
 * AssignClassificationName, which validates with a new ClassificationNameValidation. That
 * validation's duplicate check calls back into this row, which forwards to the owner's
 * IClassificationNameRowViewModelCallback together with the row's classification type. Setting an
 * Initial property also sets the matching current value.
 */
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    public interface IClassificationNameRowViewModelCallback
    {
        void ClassificationNameChanged(PredictionModelClassificationType classificationType);

        bool ClassificationNameAlreadyExists(PredictionModelClassificationType classificationType, string newValue);
    }

    public sealed class ClassificationNameRowViewModel : ValidationBase, IClassificationNameValidationCallback
    {
        private readonly IClassificationNameRowViewModelCallback _callback;

        /// <summary>
        /// The initial values are kept beside the current ones, so the original text stays
        /// available after the user edits a field.
        /// </summary>
        private string _initialClassificationName;
        private string _classificationName;
        private string _initialClassificationPurpose;

        /// <summary>
        /// Shared with the data-layer ClassificationName entity, and also reported by
        /// ClassificationNameValidation in its duplicate-name result.
        /// </summary>
        public static int ClassificationNameMaxLength => DAL.Entity.MachineLearningModels.ClassificationName.ClassificationNameMaxLength;

        public int ClassificationIndex { get; }

        public PredictionModelClassificationType ClassificationType { get; }

        public int ApplicationVersion { get; }

        public string InitialClassificationName
        {
            get
            {
                return _initialClassificationName;
            }
            set
            {
                _initialClassificationName = value;
                // Assigning through the property rather than the field runs validation and also
                // raises ClassificationNameChanged on the owner.
                ClassificationName = value;
            }
        }

        public string ClassificationName
        {
            get
            {
                return _classificationName;
            }
            set
            {
                AssignClassificationName(value);

                // Runs on every set, whatever the validation outcome, so the owner can re-check
                // other rows against the new name.
                _callback.ClassificationNameChanged(ClassificationType);
            }
        }

        public string InitialClassificationPurpose
        {
            get
            {
                return _initialClassificationPurpose;
            }
            set
            {
                _initialClassificationPurpose = value;
                // ClassificationPurpose is a plain auto-property, so this copy does no validation
                // and sends no notification.
                ClassificationPurpose = value;
            }
        }

        public string ClassificationPurpose { get; set; }

        /// <summary>
        /// Recomputed from the provider on every read rather than cached.
        /// </summary>
        public bool IsReadOnly => PredefinedClassificationInfoProvider.Instance.GetIsReadOnly(ClassificationType, ApplicationVersion);

        public ClassificationNameRowViewModel(int classificationIndex,
                                              PredictionModelClassificationType classificationType,
                                              int applicationVersion,
                                              IClassificationNameRowViewModelCallback callback)
        {
            ClassificationIndex = classificationIndex;
            ClassificationType = classificationType;
            ApplicationVersion = applicationVersion;

            // The callback must be non-null, because the ClassificationName setter and the
            // duplicate check both call it.
            _callback = callback;
        }

        /// <summary>
        /// Explicit implementation: the validator sees only the interface, and this adds the row's
        /// ClassificationType before asking the owner.
        /// </summary>
        bool IClassificationNameValidationCallback.ClassificationNameAlreadyExists(string newValue)
        {
            return _callback.ClassificationNameAlreadyExists(ClassificationType, newValue);
        }

        public void UpdateClassificationNameErrors()
        {
            // Re-validates the current value without going through the setter, so errors are
            // refreshed but no ClassificationNameChanged is raised.
            AssignClassificationName(ClassificationName);
        }

        private void AssignClassificationName(string value)
        {
            // The false passed to ClassificationNameValidation rejects empty names.
            SetViewModelStringProperty(value,
                                       out _classificationName,
                                       () => ClassificationName,
                                       v => { _classificationName = v; },
                                       v => new ClassificationNameValidation(false, ClassificationNameMaxLength, this).Validate(v),
                                       true,
                                       true);
        }

        protected override string CreateStringValidationErrorMessageProtected(StringValidationProblemType problemType, int minLength, int maxLength)
        {
            // Custom is the problem type that ClassificationNameValidation returns for a duplicate
            // name.
            if (problemType == StringValidationProblemType.Custom)
            {
                return "Classifications may not have the same name";
            }

            return base.CreateStringValidationErrorMessageProtected(problemType, minLength, maxLength);
        }
    }
}
