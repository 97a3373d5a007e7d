/*
 * Read-only debug switches: automatic export of training and prediction data to a folder, distinct
 * distance-to-training probabilities, and whether the service mode menu is visible.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    public interface IIntelligentAnalysisDebugConfiguration
    {
        bool AutoExportTrainPredict { get; }
        string AutoExportTrainPredictFolder { get; }
        bool DistinctDistanceToTrainingDataProbabilities { get; }
        bool IsMachineLearningServiceModeMenuVisible { get; }
    }
}
