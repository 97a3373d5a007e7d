/*
 * Subtype of CurveSourceEntity with no members of its own; only its type distinguishes it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource
{
	public class CurrentXValueSourceEntity : CurveSourceEntity
	{
	}
}
