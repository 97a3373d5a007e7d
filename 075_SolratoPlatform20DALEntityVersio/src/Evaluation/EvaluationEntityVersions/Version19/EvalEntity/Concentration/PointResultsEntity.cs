namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    /// <summary>
    /// Type to hold the results of a single report point generated with a specific normalization settings.
    /// </summary>
    public class PointResultsEntity
    {
        /// <summary>
        /// Value measured at this report point.
        /// </summary>
        public double? MeasuredValue { get; set; }

        /// <summary>
        /// Expected concentration value.
        /// </summary>
        public float? ExpectedConcentration { get; set; }

        /// <summary>
        /// Measured concentration value based on standard concentrations.
        /// </summary>
        public ConcentrationValueEntity MeasuredConcentration { get; set; }

        /// <summary>
        /// Calculated concentration value based on reference concentrations.
        /// </summary>
        public ConcentrationValueEntity CalculatedConcentration { get; set; }

        /// <summary>
        /// Percentage of the calculated concentration in relation to the expected concentration.
        /// </summary>
        public double? ComparedToExpectedPercent { get; set; }

        /// <summary>
        /// Points, which are not part of a valid calibration curve, are assigned to the closest one.
        /// </summary>
        public int? CalibrationCurveNumber { get; set; }

        /// <summary>
        /// Average value of all calculated concentration values for the sample (non-control curves) of this report point.
        /// </summary>
        public float? AverageCalculatedConcentration { get; set; }

        /// <summary>
        /// Average value of all percentages of the calculated concentration in relation to the expected concentration
        /// for the sample (non-control curves) of this report point.
        /// </summary>
        public double? AverageComparedToExpectedPercent { get; set; }

        /// <summary>
        /// Variability over all measurements of a curve.
        /// </summary>
        public double? CoefficientOfVariationPercent { get; set; }
    }
}
