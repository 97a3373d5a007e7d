namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// model with properties of report point adjustments
    /// </summary>
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        /// <summary>
        /// gets or sets the blankSubtraction model
        /// </summary>
        /// <value>
        /// The blankSubtraction model.
        /// </value>
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }

        /// <summary>
        /// gets or sets the molecular weight adjustment model
        /// </summary>
        /// <value>
        /// The molecular weight adjustment model.
        /// </value>
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }

        /// <summary>
        /// gets or sets the capture adjustment model
        /// </summary>
        /// <value>
        /// The capture adjustment model.
        /// </value>
        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }

        /// <summary>
        /// gets or sets the control adjustment model
        /// </summary>
        /// <value>
        /// The control adjustment model.
        /// </value>
        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
    }
}
