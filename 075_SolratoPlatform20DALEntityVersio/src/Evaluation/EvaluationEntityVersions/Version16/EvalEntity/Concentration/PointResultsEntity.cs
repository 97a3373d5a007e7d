/*
 * Holds the results for one point at one normalization stage. Every field is nullable, so each
 * result can be missing on its own.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    public class PointResultsEntity
    {
        public double? MeasuredValue { get; set; }
        public float? ExpectedConcentration { get; set; }
        public ConcentrationValueEntity MeasuredConcentration { get; set; }
        public ConcentrationValueEntity CalculatedConcentration { get; set; }
        public double? ComparedToExpectedPercent { get; set; }
        /// <summary>
        /// An int?, the same underlying type as CalibrationCurveEntity.Number; it is null when no
        /// curve number is recorded.
        /// </summary>
        public int? CalibrationCurveNumber { get; set; }
        public float? AverageCalculatedConcentration { get; set; }
        public double? AverageComparedToExpectedPercent { get; set; }
        public double? CoefficientOfVariationPercent { get; set; }
    }
}
