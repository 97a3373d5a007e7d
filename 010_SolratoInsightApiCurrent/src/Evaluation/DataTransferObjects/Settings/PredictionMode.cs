/*
 * Whether to use prediction: None (0) or UsePrediction (1).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
    public enum PredictionMode
    {
        None,
        UsePrediction
    }
}
