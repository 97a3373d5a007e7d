// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// Report point adjustment settings: blank subtraction, molecular weight adjustment,
    /// capture adjustment and adjustment for control.
    /// </summary>
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        /// <summary>
        /// Molecular weight and capture adjustment need only their switch, so they use the base
        /// type directly.
        /// </summary>
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }
        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
    }
}
