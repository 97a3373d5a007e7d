/*
 * Resolves the display data for one classification from its model and the application version. The
 * name and purpose come from the shared PredefinedClassificationInfoProvider instance, using the
 * model's classification type and passing along its user-defined name and purpose. The read-only
 * flag comes from the same provider. All three values are fixed when the object is built, so a
 * changed model needs a new view model.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    public sealed class ClassificationInfoViewModel : PropertyChangedNotifier
    {
        public string Name { get; }

        public string Purpose { get; }

        public bool IsReadOnly { get; }

        public ClassificationInfoViewModel(ClassificationInfoModel classificationInfoModel, int applicationVersion)
        {
            Name = PredefinedClassificationInfoProvider.Instance.GetName(classificationInfoModel.ClassificationType,
                                                                         applicationVersion,
                                                                         classificationInfoModel.UserDefinedName);

            Purpose = PredefinedClassificationInfoProvider.Instance.GetPurpose(classificationInfoModel.ClassificationType,
                                                                               applicationVersion,
                                                                               classificationInfoModel.UserDefinedPurpose);

            // Unlike name and purpose, the read-only flag depends only on classification type and
            // version, never on user-entered text.
            IsReadOnly = PredefinedClassificationInfoProvider.Instance.GetIsReadOnly(classificationInfoModel.ClassificationType, applicationVersion);
        }
    }
}
