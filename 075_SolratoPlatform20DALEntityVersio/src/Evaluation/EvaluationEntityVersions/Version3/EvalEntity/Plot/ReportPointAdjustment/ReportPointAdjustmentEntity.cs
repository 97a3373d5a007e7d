/*
 * ReportPointAdjustmentEntity has its own UseAdjustments flag and four sub-adjustments that each
 * carry their own flag. Molecular weight and capture use the bare base type because they store
 * only that flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
{
	public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
	{ 
		public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
		public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }
		public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
		public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
	}

	public class AdjustedModelBaseEntity
	{
		public bool UseAdjustments { get; set; } 
	}
}
