/*
 * Pairs an expected concentration with an interpolated measured value; both are non-nullable, so
 * unset fields read 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
	public class TrendPointEntity
	{
	   public float ExpectedConcentration { get; set; }

		public double InterpolatedMeasuredValue { get; set; }
	}
}
