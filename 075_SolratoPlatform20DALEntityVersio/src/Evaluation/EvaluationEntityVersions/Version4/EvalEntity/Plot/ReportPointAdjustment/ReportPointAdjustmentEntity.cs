/*
 * Gathers the report point adjustments: blank subtraction, molecular weight, capture and control.
 * Each has its own UseAdjustments flag, alongside this class's own flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
{
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }

        /// <summary>
        /// This uses the plain base type because only the on/off flag is stored for this
        /// adjustment.
        /// </summary>
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }

        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }

        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
    }
}
