/*
 * Gathers the report point adjustments. Molecular weight and capture use the bare base type, so
 * each carries only its own UseAdjustments flag, separate from the flag this class inherits.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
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
