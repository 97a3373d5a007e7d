/*
 * An adjusted model that also holds blank subtraction, two more adjusted models for molecular
 * weight and capture, and an adjustment for control, so it nests instances of its own base type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment
{
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
        
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }

        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
        
        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
    }
}
