/*
 * One EC50 comparison of a control curve against a sample curve, with relative potency and its
 * confidence bounds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class Ec50ResultModelEntity
	{
		public double RelativePotency { get; set; }
		public Ec50CurveEntity Control { get; set; }
		public Ec50CurveEntity Sample { get; set; }
		public string ControlName { get; set; }
		public string NonControlName { get; set; }
		public double LowRelativePotencyConfidenceInterval { get; set; }
		public double HighRelativePotencyConfidenceInterval { get; set; }

		/// <summary>
		/// Potency and both bounds start as NaN so an unset result differs from a real 0; test with
		/// double.IsNaN, since NaN compares false to everything, itself included.
		/// </summary>
		public Ec50ResultModelEntity()
		{
			RelativePotency = double.NaN;
			LowRelativePotencyConfidenceInterval = double.NaN;
			HighRelativePotencyConfidenceInterval = double.NaN;
		}
	}
}
