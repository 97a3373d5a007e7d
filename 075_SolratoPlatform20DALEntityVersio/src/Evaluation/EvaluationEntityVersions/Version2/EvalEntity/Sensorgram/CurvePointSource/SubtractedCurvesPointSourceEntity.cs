/*
 * Declares a subclass of CurveSourceEntity that adds no members, with warning 618 suppressed
 * around the declaration.
 */
#pragma warning disable 1591

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurvePointSource
{
#pragma warning disable 618

	public class SubtractedCurvesPointSourceEntity : EvaluationCommon.Table.CurveSourceEntity
	{

	}
#pragma warning restore 618
}
