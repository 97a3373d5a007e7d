/*
 * Curve source for subtraction curves; it adds no members to CurveSourceEntity, so its type alone
 * marks the source.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram.CurvePointSource
{
	public class SubtractionCurvePointSourceEntity : CurveSourceEntity
	{
	}
}
