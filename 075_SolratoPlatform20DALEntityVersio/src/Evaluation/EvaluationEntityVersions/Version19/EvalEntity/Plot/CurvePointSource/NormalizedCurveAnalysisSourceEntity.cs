/*
 * Curve source that wraps another source in CurrentSource. Reading it means following that inner
 * reference, which may be null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource
{
    public class NormalizedCurveAnalysisSourceEntity : CurveSourceEntity
    {
        public CurveSourceEntity CurrentSource { get; set; }
    }
}
