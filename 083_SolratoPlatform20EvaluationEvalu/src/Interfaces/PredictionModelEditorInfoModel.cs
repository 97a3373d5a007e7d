/*
 * Immutable snapshot of a prediction model's identity and metadata. All values are set through the
 * constructor and exposed as get-only properties for an editor.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public class PredictionModelEditorInfoModel
    {
        public PredictionModelEditorInfoModel(
            Guid id,
            string name,
            string description,
            MachineLearningPredictionModelApplicationType applicationType,
            int applicationVersion,
            bool isReadOnlyAndEmpty)
        {
            Id = id;
            Name = name;
            Description = description;
            ApplicationType = applicationType;
            ApplicationVersion = applicationVersion;
            IsReadOnlyAndEmpty = isReadOnlyAndEmpty;
        }

        public Guid Id { get; }

        public string Name { get; }

        public string Description { get; }

        public MachineLearningPredictionModelApplicationType ApplicationType { get; }

        /// <summary>
        /// The same kind of number that MachineLearningApplicationVersionSupportProvider returns
        /// per application type, and that PredefinedClassificationInfoProvider combines with a
        /// classification type to form its lookup key.
        /// </summary>
        public int ApplicationVersion { get; }

        public bool IsReadOnlyAndEmpty { get; }
    }
}
