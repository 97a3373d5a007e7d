/*
 * Root of the report point adjustments: a master switch inherited from the base plus the blank
 * subtraction, molecular weight, capture and control adjustments. The molecular weight and capture
 * adjustments use the bare base type, so each holds only its own switch.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment
{
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }

        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }

        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }

        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
    }
}
