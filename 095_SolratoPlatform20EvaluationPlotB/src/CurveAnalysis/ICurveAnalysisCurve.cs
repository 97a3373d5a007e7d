/*
 * Contract for a curve-analysis curve built over a collection of data curves. It exposes X and Y
 * arrays, name, solution, fit message and validity. It can be refreshed for a normalization mode
 * and evaluated per curve or over X values. It also yields X ranges, min/max limits and an
 * evaluator, with or without a common slope.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    using System.Collections.Generic;

    using TableColumns;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

    public interface ICurveAnalysisCurve : ICurveAnalysisPointSource
    {
        IEnumerableCurveModelCollection DataCurves { get; }

        double[] X { get; }
        double[] Y { get; }

        string Name { get; }
        string Solution { get; }

        void PrepeareForUpdate(NormalizationType normalizeMode);

        void UpdateAfterNewData();

        string FitMessage { get; }
        bool IsValid { get; }

        double? ValueFor(ICurveModel curve);

        double? EvaluateFor(ICurveModel curve);

        IEnumerable<double> Evaluate(IEnumerable<double> x);
        List<double> XRange(bool useCommonSlope);
        bool CalculateMinMax(out LimitRange minMax);

        ICurveAnalysisEvaluator Evaluator(bool useCommonSlope);
        List<double> LimitXUsingMinMaxY(List<double> x, bool useCommonSlope);

        void Update(NormalizationType normalizeMode);
    }
}
