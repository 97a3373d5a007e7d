/*
 * Groups the four report-point adjustments; the molecular-weight and capture adjustments are
 * declared as the base type, so only their UseAdjustments flag is visible through them.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment
{
	public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
	{
		public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
		public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }
		public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
		public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
	}
}
