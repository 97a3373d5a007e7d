/*
 * One PLA comparison of a control and a sample curve: relative potency with confidence bounds,
 * plus common, control and sample slopes and R² values and a slope ratio.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class PlaResultModelEntity
	{
		public PlaCurveEntity Control { get; set; }
		public PlaCurveEntity Sample { get; set; }
		public string ControlName { get; set; }
		public string NonControlName { get; set; }
		public double RelativePotency { get; set; }
		public double LowRelativePotencyConfidenceInterval { get; set; }
		public double HighRelativePotencyConfidenceInterval { get; set; }
		public double CommonSlope { get; set; }
		public double CommonR2 { get; set; }
		public double ControlSlope { get; set; }
		public double ControlR2 { get; set; }
		public double SampleR2 { get; set; }
		public double SampleSlope { get; set; }
		public double SlopeRatio { get; set; }

		/// <summary>
		/// All ten numeric results start as NaN so values not yet filled in stay distinguishable
		/// from 0; any arithmetic on them yields NaN and comparisons with them are false.
		/// </summary>
		public PlaResultModelEntity()
		{
			CommonSlope = double.NaN;
			CommonR2 = double.NaN;
			ControlR2 = double.NaN;
			ControlSlope = double.NaN;
			SlopeRatio = double.NaN;
			SampleR2 = double.NaN;
			SampleSlope = double.NaN;
			RelativePotency = double.NaN;
			LowRelativePotencyConfidenceInterval = double.NaN;
			HighRelativePotencyConfidenceInterval = double.NaN;
		}
	}
}
