/*
 * Holds the computed results for one point. Every field is nullable, so a missing result stays
 * null rather than becoming zero.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class PointResultsEntity
	{
		public double? MeasuredValue { get; set; }
        public float? ExpectedConcentration { get; set; }
        
        public ConcentrationValueEntity MeasuredConcentration { get; set; }
        public ConcentrationValueEntity CalculatedConcentration { get; set; }
        
		public double? ComparedToExpectedPercent { get; set; }

		public int? CalibrationCurveNumber { get; set; }

        /// <summary>
        /// Averages and the coefficient of variation are stored per point; nothing here computes
        /// them.
        /// </summary>
        public float? AverageCalculatedConcentration { get; set; }
        public double? AverageComparedToExpectedPercent { get; set; }

		public double? CoefficientOfVariationPercent { get; set; }
	}
}
