/*
 * Control-based adjustment: a table of rows, the report point to view as a string and a
 * group-by-concentration switch.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
        public string ReportPointForView { get; set; }
        public bool GroupByConcentration { get; set; }
    }
}
