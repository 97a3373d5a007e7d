namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
	/// <summary>
	/// Results for one point; every nullable member is null when that result is absent.
	/// </summary>
	public class PointResultsEntity
	{
		public double? MeasuredValue { get; set; }
		
		public float? ExpectedConcentration { get; set; }
		
		public ConcentrationValueEntity MeasuredConcentration { get; set; }
		
		public ConcentrationValueEntity CalculatedConcentration { get; set; }
		
		public double? ComparedToExpectedPercent { get; set; }
		
		public int? CalibrationCurveNumber { get; set; }
		
		/// <summary>
		/// The three averaged members below apply only to trend points built from several curves.
		/// </summary>
		public float? AverageCalculatedConcentration { get; set; } // Avg calc. concentration for multiple curves in trend point

		public double? AverageComparedToExpectedPercent { get; set; } // Avg comparedToExpected for multiple curves in trend point
		
		public double? CoefficientOfVariationPercent { get; set; } // Coefficient of Variation for multiple curves in trend points
	}
}
