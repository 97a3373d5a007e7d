using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning
{
    /// <summary>
    /// Common interface to get data from all ML model variants.
    /// </summary>
    public interface IMachineLearningModel
    {
        /// <summary>
        /// Get probability that curve belongs to accepted class.
        /// </summary>
        /// <returns>Probability that curve belongs to accepted class.</returns>
        float? GetProbabilityAfterPredict(IKey key);
    }
}
