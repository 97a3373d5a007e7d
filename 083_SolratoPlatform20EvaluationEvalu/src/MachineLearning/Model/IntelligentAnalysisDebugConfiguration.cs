using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    /// <summary>
    /// Specifiy start-up settings for Intelligent Analysis in Solrato Control Software.
    /// These are intentionally not be exposed to the end-user.
    /// </summary>
    public readonly struct IntelligentAnalysisDebugConfiguration : IIntelligentAnalysisDebugConfiguration, IEquatable<IntelligentAnalysisDebugConfiguration>
    {
        /// <summary>
        /// Each time the ML service is called for Predict, Train or Predict+Train, exports xml files of the three datasets to the configured folder.
        /// </summary>
        public bool AutoExportTrainPredict { get; }

        /// <summary>
        /// ALWAYS use full path to folder. Use $(UserFolder) to specify user, e.g. "$(UserFolder)/Desktop/"
        /// </summary>
        [AllowNull]
        public string AutoExportTrainPredictFolder { get; }

        /// <summary>
        /// Changes the way that probabilities are distributed in a cohort.
        /// If false, uses probabilities that are standard Procal softmax-2
        /// If true, uses probabilities that are distead obtained with an alternative entropy funcion.
        /// </summary>
        public bool DistinctDistanceToTrainingDataProbabilities { get; }

        /// <summary>
        /// Makes the ML service mode menu visible,
        /// allowing you to change the service to connect to at runtime.
        /// </summary>
        public bool IsMachineLearningServiceModeMenuVisible { get; }

        /// <summary>
        /// The folder may be null; no path is checked or expanded here.
        /// </summary>
        public IntelligentAnalysisDebugConfiguration(bool autoExportTrainPredict, [AllowNull] string autoExportTrainPredictFolder, bool distinctDistanceToTrainingDataProbabilities, bool isMachineLearningServiceModeMenuVisible)
        {
            AutoExportTrainPredict = autoExportTrainPredict;
            AutoExportTrainPredictFolder = autoExportTrainPredictFolder;
            DistinctDistanceToTrainingDataProbabilities = distinctDistanceToTrainingDataProbabilities;
            IsMachineLearningServiceModeMenuVisible = isMachineLearningServiceModeMenuVisible;
        }

        #region Equals and greater reprensentation methods

        /// <inheritdoc />
        public bool Equals(IntelligentAnalysisDebugConfiguration other)
        {
            // The folder is compared with the string == operator, so the comparison is ordinal and
            // case-sensitive.
            return this.AutoExportTrainPredict == other.AutoExportTrainPredict
                   && this.AutoExportTrainPredictFolder == other.AutoExportTrainPredictFolder
                   && this.DistinctDistanceToTrainingDataProbabilities == other.DistinctDistanceToTrainingDataProbabilities
                   && (this.IsMachineLearningServiceModeMenuVisible == other.IsMachineLearningServiceModeMenuVisible);
        }

        /// <inheritdoc />
        public override bool Equals(object? obj)
        {
            return obj is IntelligentAnalysisDebugConfiguration debugConfiguration && Equals(debugConfiguration);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = this.AutoExportTrainPredict.GetHashCode();
                // A null folder hashes to zero, consistent with two null folders being equal.
                hashCode = (hashCode * 397) ^ (this.AutoExportTrainPredictFolder != null ? this.AutoExportTrainPredictFolder.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.DistinctDistanceToTrainingDataProbabilities.GetHashCode();
                hashCode = (hashCode * 397) ^ this.IsMachineLearningServiceModeMenuVisible.GetHashCode();
                return hashCode;
            }
        }

        /// <inheritdoc />
        public static bool operator ==(IntelligentAnalysisDebugConfiguration left, IntelligentAnalysisDebugConfiguration right)
        {
            // A struct cannot be null, so both operators simply delegate to Equals.
            return left.Equals(right);
        }

        /// <inheritdoc />
        public static bool operator !=(IntelligentAnalysisDebugConfiguration left, IntelligentAnalysisDebugConfiguration right)
        {
            return !left.Equals(right);
        }

        #endregion
    }
}
