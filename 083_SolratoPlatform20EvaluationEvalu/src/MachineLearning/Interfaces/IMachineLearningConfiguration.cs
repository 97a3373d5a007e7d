
namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    /// <summary>
    /// Provide some ML configuration depending on instrument level. Intended usages:
    /// 1) InstrumentVariables willl be gone. This will be a temporary object to access instrument variables before they are removed.
    /// 2) None of the members use any instrument variables. It is just original to see the intended variability.
    /// </summary>
    public interface IMachineLearningConfiguration
    {
        /// <summary>
        /// The summary above says these members read no instrument variables, so values stay
        /// constant per implementation.
        /// </summary>
        bool AutoExportTrainPredict { get; }

        /// <summary>
        /// Read as a plain flag; its effect on probabilities lies with the consumer.
        /// </summary>
        bool DistinctDistanceToTrainingDataProbabilities { get; }
    }
}
