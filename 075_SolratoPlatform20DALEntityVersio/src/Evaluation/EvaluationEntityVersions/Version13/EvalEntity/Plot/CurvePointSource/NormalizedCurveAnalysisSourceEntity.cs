/*
 * Curve source that wraps another CurveSourceEntity as CurrentSource, so sources can nest;
 * CurrentSource starts null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource
{
	public class NormalizedCurveAnalysisSourceEntity : CurveSourceEntity
	{
		public CurveSourceEntity CurrentSource { get; set; }
	}
}
