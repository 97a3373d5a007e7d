/*
 * Base for report-point adjustments, holding only the UseAdjustments flag shared by every
 * adjustment type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment
{
	public class AdjustedModelBaseEntity
	{
		public bool UseAdjustments { get; set; }
	}
}
