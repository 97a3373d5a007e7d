namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of the CalibrationCurvePointResult.
    /// </summary>
    public class PointResultsEntity
    {
        /// <summary>
        /// Gets or sets the MeasuredValue of the CalibrationCurvePointResult.
        /// </summary>
        public double? MeasuredValue { get; set; }

        /// <summary>
        /// Gets or sets the ExpectedConcentration of the CalibrationCurvePointResult.
        /// </summary>
        public float? ExpectedConcentration { get; set; }

        /// <summary>
        /// Gets or sets the MeasuredConcentration of the CalibrationCurvePointResult.
        /// </summary>
        public ConcentrationValueEntity MeasuredConcentration { get; set; }

        /// <summary>
        /// Gets or sets the CalculatedConcentration of the CalibrationCurvePointResult.
        /// </summary>
        public ConcentrationValueEntity CalculatedConcentration { get; set; }

        /// <summary>
        /// Gets or sets the PercentInExpectedConcentration of the CalibrationCurvePointResult.
        /// </summary>
        public double? ComparedToExpectedPercent { get; set; }

        /// <summary>
        /// Gets or sets the CalibrationCurveNumber of the CalibrationCurvePointResult.
        /// </summary>
        public int? CalibrationCurveNumber { get; set; }

        /// <summary>
        /// Gets or sets the AverageCalculatedConcentration of the CalibrationCurvePointResult.
        /// </summary>
        public float? AverageCalculatedConcentration { get; set; }

        /// <summary>
        /// Gets or sets the AveragePercentInExpectedConcentration of the CalibrationCurvePointResult
        /// </summary>
        public double? AverageComparedToExpectedPercent { get; set; }

        /// <summary>
        /// Gets or sets the CoefficientOfVariationPercent of the CalibrationCurvePointResult.
        /// </summary>
        public double? CoefficientOfVariationPercent { get; set; }
    }
}
