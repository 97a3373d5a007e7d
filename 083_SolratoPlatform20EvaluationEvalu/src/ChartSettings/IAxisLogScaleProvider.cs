/*
 * Reports whether an axis uses a logarithmic scale.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public interface IAxisLogScaleProvider
    {
        bool IsLogarithmicScale { get; }
    }
}
