/*
 * Results for one point, with every member nullable so absent values stay null. Measured values
 * and percentages are doubles, while expected and average concentrations are floats, matching the
 * float? in ConcentrationValueEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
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
