/*
 * Describes one trend point. Unlike PointResultsEntity, its fields are not nullable, so they
 * default to 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    public class TrendPointEntity
    {
        public float ExpectedConcentration { get; set; }
        public double InterpolatedMeasuredValue { get; set; }
    }
}
