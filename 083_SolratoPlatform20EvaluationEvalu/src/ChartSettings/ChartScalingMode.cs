/*
 * Whether a chart axis scales automatically or uses manual settings.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public enum ChartScalingMode
    {
        Automatic,
        Manual
    }
}
