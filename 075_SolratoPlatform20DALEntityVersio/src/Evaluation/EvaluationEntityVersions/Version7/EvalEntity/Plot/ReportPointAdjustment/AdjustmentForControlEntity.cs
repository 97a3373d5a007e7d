/*
 * Control-based adjustment: it inherits the use flag and adds the control table and the name of
 * the report point to view.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }

        public string ReportPointForView { get; set; }
    }
}
