namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing a point results
    /// </summary>
    public class PointResultsEntity
    {
        /// <summary>
        /// Gets or sets the measured value
        /// </summary>
        public double? MeasuredValue { get; set; }

        /// <summary>
        /// Gets or sets the expected concentration
        /// </summary>
        public float? ExpectedConcentration { get; set; }

        /// <summary>
        /// Gets or sets the measured concentration
        /// </summary>
        public ConcentrationValueEntity MeasuredConcentration { get; set; }

        /// <summary>
        /// Gets or sets the calculated concentration
        /// </summary>
        public ConcentrationValueEntity CalculatedConcentration { get; set; }

        /// <summary>
        /// Gets or sets the percent value comparing calculated concentration to expected concentration
        /// </summary>
        public double? ComparedToExpectedPercent { get; set; }

        /// <summary>
        /// Gets or sets the reference number to the calibration curve used for calculating this point
        /// </summary>
        public int? CalibrationCurveNumber { get; set; }

        /// <summary>
        /// Gets or sets the average calculated concentration value
        /// Note: Only set for non-missing injections
        /// </summary>
        public float? AverageCalculatedConcentration { get; set; }

        /// <summary>
        /// Gets or sets the average percent value comparing calculated concentration to expected concentration
        /// Note: Only set for non-missing injections
        /// </summary>
        public double? AverageComparedToExpectedPercent { get; set; }

        /// <summary>
        /// Gets or sets the relative coefficient of variation percent 
        /// Note: Only set for non-missing injections
        /// </summary>
        public double? CoefficientOfVariationPercent { get; set; }
    }
}
