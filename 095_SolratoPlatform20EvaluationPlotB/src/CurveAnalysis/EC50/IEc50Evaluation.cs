/*
 * Evaluates EC50 fits per curve index. Evaluate maps x values through a curve's fit, and
 * parameters and statistics are read by index. UpdateModel is paired with ModelUsed and
 * FitExpressionMessage to describe the model and fit.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    public interface IEc50Evaluation
    {
        IEnumerable<double> Evaluate(int curve, IEnumerable<double> x);

        double A1(int curve);
        double Rhi(int curve);
        double Rlo(int curve);
        double A2(int curve);

        double Chi2(int curve);
        double InfectionPointStandardError(int curve);

        double InfectionPointCrossVariance { get; }
        ExpressionMessage FitExpressionMessage { get; }

        void UpdateModel();
        string ModelUsed { get; }
    }
}
