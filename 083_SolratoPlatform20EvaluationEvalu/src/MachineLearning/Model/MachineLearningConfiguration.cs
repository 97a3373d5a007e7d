/*
 * Immutable holder of the AutoExportTrainPredict and DistinctDistanceToTrainingDataProbabilities
 * flags, fixed at construction and exposed through IMachineLearningConfiguration for code that
 * only reads them.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public sealed class MachineLearningConfiguration : IMachineLearningConfiguration
    {
        public bool AutoExportTrainPredict { get; }
        public bool DistinctDistanceToTrainingDataProbabilities { get; }

        public MachineLearningConfiguration(bool autoExportTrainPredict, bool distinctDistanceToTrainingDataProbabilities)
        {
            AutoExportTrainPredict = autoExportTrainPredict;
            DistinctDistanceToTrainingDataProbabilities = distinctDistanceToTrainingDataProbabilities;
        }
    }
}
