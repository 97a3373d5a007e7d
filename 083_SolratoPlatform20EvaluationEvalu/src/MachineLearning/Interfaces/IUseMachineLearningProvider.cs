/*
 * A single flag that tells whether machine learning is in use.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    public interface IUseMachineLearningProvider
    {
        bool UseMachineLearning { get; }
    }
}
