
/*
 * Control adjustment: a table of control rows, the report point chosen for display and a
 * group-by-concentration switch, on top of the inherited UseAdjustments.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }

        public string ReportPointForView { get; set; }
        public bool GroupByConcentration { get; set; }
    }
}
