/*
 * Immutable description of one prediction-model classification: its index, its type, and an
 * optional user-defined name and purpose.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public class ClassificationInfoModel
    {
        public ClassificationInfoModel(
            int classificationIndex,
            PredictionModelClassificationType classificationType,
            string userDefinedName,
            string userDefinedPurpose)
        {
            ClassificationIndex = classificationIndex;
            ClassificationType = classificationType;
            UserDefinedName = userDefinedName;
            UserDefinedPurpose = userDefinedPurpose;
        }

        public int ClassificationIndex { get; }

        public PredictionModelClassificationType ClassificationType { get; }

        public string UserDefinedName { get; }

        public string UserDefinedPurpose { get; }

        /// <summary>
        /// Placeholder for a classification that has no stored entry. It uses index -1 and null
        /// texts. When these nulls are passed to PredefinedClassificationInfoProvider.GetName and
        /// GetPurpose, those methods fall back to the predefined name and purpose.
        /// </summary>
        public static ClassificationInfoModel CreateEmpty(PredictionModelClassificationType classificationType)
        {
            return new ClassificationInfoModel(-1, classificationType, userDefinedName: null, userDefinedPurpose: null);
        }
    }
}
