/*
 * Pairs an expected concentration with an interpolated measured value. Neither can be null, and
 * both default to zero.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
  public class TrendPointEntity
  {
    public float ExpectedConcentration { get; set; }

    public double InterpolatedMeasuredValue { get; set; }
  }
}
