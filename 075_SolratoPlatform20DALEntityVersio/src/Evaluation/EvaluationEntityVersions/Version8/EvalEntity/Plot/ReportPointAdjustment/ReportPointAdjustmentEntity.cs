namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// Its own UseAdjustments switches every adjustment below on or off at once.
    /// </summary>
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        // No need for using flags, because the tables keep them internally

        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
        /// <summary>
        /// Molecular weight and capture adjustments carry only the on/off flag, so no further
        /// settings for them are stored.
        /// </summary>
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }
        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
    }
}
