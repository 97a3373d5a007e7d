/*
 * Curve source for the current X value; it adds nothing to CurveSourceEntity, so its type alone
 * identifies it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource
{
	public class CurrentXValueSourceEntity : CurveSourceEntity
	{
	}
}
