/*
 * Exposes a PlaCurveModel's common-slope evaluation as an ICurveAnalysisEvaluator by forwarding
 * each X sequence unchanged.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
    using System.Collections.Generic;

    internal class CommonSlopeEvaluatorAdapter : ICurveAnalysisEvaluator
    {
        private readonly PlaCurveModel _model;

        public CommonSlopeEvaluatorAdapter(PlaCurveModel model)
        {
            _model = model;
        }

        public IEnumerable<double> Evaluate(IEnumerable<double> x)
        {
            return _model.EvaluateWithCommonSlope(x);
        }
    }
}
