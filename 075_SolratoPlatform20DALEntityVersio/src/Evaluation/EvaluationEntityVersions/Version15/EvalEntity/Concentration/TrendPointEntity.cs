/*
 * One trend point: an expected concentration as a non-nullable float and an interpolated measured
 * value as a double.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    public class TrendPointEntity
    {
        public float ExpectedConcentration { get; set; }

        public double InterpolatedMeasuredValue { get; set; }
    }
}
