/*
 * Application types a prediction model can serve, with Default first.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public enum MachineLearningPredictionModelApplicationType
    {
        Default,
        BindingLevelScreen,
        AffinityScreen
    }
}
