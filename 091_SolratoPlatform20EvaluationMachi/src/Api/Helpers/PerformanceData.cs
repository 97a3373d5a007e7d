namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers
{
    /// <summary>
    /// Performance data of a prediction, as calculated by an <see cref="IPerformanceMeasureProvider"/>.
    /// </summary>
    public class PerformanceData
    {
    }
}
