/*
 * One range given by two float endpoints and an offset. This class does not require Endpoint1 to
 * be smaller than Endpoint2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges
{
	public class RangeEntity
	{
		public float Endpoint1 { get; set; }
		public float Endpoint2 { get; set; }
		public float Offset { get; set; }
	}
}
