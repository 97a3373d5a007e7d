/*
 * A curve source that wraps another source in CurrentSource, so sources can nest to any depth.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource
{
    public class NormalizedCurveAnalysisSourceEntity : CurveSourceEntity
    {
        public CurveSourceEntity CurrentSource { get; set; }
    }
}
