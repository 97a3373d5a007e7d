/*
 * One calibration-trend point: an expected concentration and its interpolated measured value, both
 * non-nullable.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class TrendPointEntity
    {
        public float ExpectedConcentration { get; set; }
        public double InterpolatedMeasuredValue { get; set; }
    }
}
