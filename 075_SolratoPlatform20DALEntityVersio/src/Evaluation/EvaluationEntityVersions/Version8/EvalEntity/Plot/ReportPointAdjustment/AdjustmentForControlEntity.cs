namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        /// <summary>
        /// Holds the table of rows; UseAdjustments from the base decides whether the whole
        /// adjustment is applied.
        /// </summary>
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
        // Keeping track of the weird special states control formula might be in.
        public string ReportPointForView { get; set; }   
    }
}
