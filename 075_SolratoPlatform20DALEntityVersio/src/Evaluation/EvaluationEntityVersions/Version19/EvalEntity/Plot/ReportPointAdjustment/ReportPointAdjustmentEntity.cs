/*
 * Aggregate of the report point adjustments: blank subtraction, molecular weight, capture and
 * control adjustments, with a response type. Because it is an AdjustedModelBaseEntity itself, it
 * has its own UseAdjustments beside each child's.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment
{
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }
        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
        public AdjustmentResponseTypeDal AdjustmentResponseType { get; set; }
    }
}
