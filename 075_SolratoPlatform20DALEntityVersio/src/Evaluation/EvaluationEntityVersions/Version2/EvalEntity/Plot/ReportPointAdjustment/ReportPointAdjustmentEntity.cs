/*
 * The top-level report-point adjustment settings. Each of the four nested adjustments has its own
 * use flag in addition to this object's own flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment
{
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }
        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
    }
}
