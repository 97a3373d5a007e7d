/*
 * Holds the results for one point. Every member is nullable, so null marks a result that was not
 * set. Measured values and percentages are double, while concentrations are float, so a double
 * written into them loses precision. CalibrationCurveNumber matches the int type of
 * CalibrationCurveEntity.Number.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    public class PointResultsEntity
    {
        public double? MeasuredValue { get; set; }

        public float? ExpectedConcentration { get; set; }

        public ConcentrationValueEntity MeasuredConcentration { get; set; }

        public ConcentrationValueEntity CalculatedConcentration { get; set; }

        public double? ComparedToExpectedPercent { get; set; }

        public int? CalibrationCurveNumber { get; set; }

        public float? AverageCalculatedConcentration { get; set; }

        public double? AverageComparedToExpectedPercent { get; set; }

        public double? CoefficientOfVariationPercent { get; set; }
    }
}
