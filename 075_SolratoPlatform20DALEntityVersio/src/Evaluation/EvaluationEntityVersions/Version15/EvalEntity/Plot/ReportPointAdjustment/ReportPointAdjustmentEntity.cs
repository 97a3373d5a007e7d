/*
 * Top-level report point adjustment with its own UseAdjustments flag plus blank subtraction,
 * molecular weight, capture and control adjustments. Molecular weight and capture use the base
 * type, so they carry only a flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment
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
