/*
 * A curve source that wraps a single other source, CurrentSource, which can be any
 * CurveSourceEntity subclass.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource
{
    public class NormalizedCurveAnalysisSourceEntity : CurveSourceEntity
    {
        public CurveSourceEntity CurrentSource { get; set; }
    }
}
