/*
 * Model offering fitting to x and y arrays, evaluation at x values, estimating x for a y between
 * bounds, and a status message.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    /// <summary>
    /// Interface to expression based models
    /// </summary>
    public interface IExpressionModel
    {
        ExpressionMessage Message { get; }
        double? XMax { get; }
        double? XMin { get; }
        double[] Calculate(double[] xArray);
        double? EstimateX(double y, double xStart, double xEnd);
        bool Fit(double[] xArray, double[] yArray);
    }
}
