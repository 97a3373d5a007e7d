/*
 * Adds nothing to CurveSourceEntity; the type itself marks the source, and DataLabelsEntity
 * registers it as a KnownType.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurvePointSource
{
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

	public class SubtractedCurvesPointSourceEntity : CurveSourceEntity
	{
		public SubtractedCurvesPointSourceEntity() : base()
		{
		}
	}
}
