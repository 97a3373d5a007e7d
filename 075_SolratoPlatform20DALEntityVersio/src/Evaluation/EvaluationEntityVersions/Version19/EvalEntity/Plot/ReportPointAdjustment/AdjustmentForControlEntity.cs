/*
 * Control-based adjustment: a row table, the report point name shown in the view, and a flag to
 * group by concentration.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
        public string ReportPointForView { get; set; }
        public bool GroupByConcentration { get; set; }
    }
}
