/*
 * A curve source that wraps another curve source in CurrentSource, so sources can nest. The inner
 * source may be any subclass.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource
{   
    public class NormalizedCurveAnalysisSourceEntity : CurveSourceEntity
    {
        public CurveSourceEntity CurrentSource { get; set; }
    }
}
