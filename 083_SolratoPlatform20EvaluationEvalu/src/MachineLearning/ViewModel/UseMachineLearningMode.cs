/*
 * Two-state machine learning switch; No is value 0, so it is the enum default.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public enum UseMachineLearningMode
    {
        No,
        Yes
    }
}
