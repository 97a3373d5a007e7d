/*
 * Curve source for normalized curve analysis that wraps another source in CurrentSource, so
 * sources can nest.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource
{
    public class NormalizedCurveAnalysisSourceEntity : CurveSourceEntity
    {
        public CurveSourceEntity CurrentSource { get; set; }
    }
}
