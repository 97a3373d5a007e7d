/*
 * Curve source for normalized curve-analysis values. It wraps another CurveSourceEntity as its
 * current source, and that source can be any curve source subtype.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource
{
	public class NormalizedCurveAnalysisSourceEntity : CurveSourceEntity
	{
		public CurveSourceEntity CurrentSource { get; set; }
	}
}
