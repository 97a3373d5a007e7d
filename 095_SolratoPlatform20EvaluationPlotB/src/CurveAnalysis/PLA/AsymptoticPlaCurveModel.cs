/*
 * Asymptote-based IPlaCurveModel: normalization and min/max are delegated to the wrapped
 * PlaCurveModel's CurveBase, and default limits come from fixed 20 to 80 percent bounds converted
 * through CalculateLimitsFromPercent.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

    internal class AsymptoticPlaCurveModel : IPlaCurveModel
    {
        private readonly PlaCurveModel _curveModel;

        internal AsymptoticPlaCurveModel(PlaCurveModel curveModel)
        {
            _curveModel = curveModel;
        }

        public void DoNormalize(double[] y)
        {
            _curveModel.CurveBase.DoNormalize(y);
        }

        public void UpdateAfterNormalization()
        {
            // The four-parameter model is refreshed only when the fit expression reported Ok;
            // after any other message it stays as it was.
            if(_curveModel.FitExpressionMessage == ExpressionMessage.Ok)
            {
                _curveModel.CurveBase.UpdateFourParameterModel();
            }
        }

        public bool CalculateMinMax(out LimitRange minMax)
        {
            return _curveModel.CurveBase.CalculateMinMaxAsymptot(out minMax);
        }

        public LimitRange DefaultLimits()
        {
            var percentLimits = DefaultPercentLimits();
            return _curveModel.CalculateLimitsFromPercent(percentLimits.Lower, percentLimits.Upper);
        }

        public LimitRange DefaultPercentLimits()
        {
            return new LimitRange(20, 80);
        }
    }
}
