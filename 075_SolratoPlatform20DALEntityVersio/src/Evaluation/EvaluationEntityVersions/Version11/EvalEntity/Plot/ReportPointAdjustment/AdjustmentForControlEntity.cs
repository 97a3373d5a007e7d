/*
 * Adds three things to the shared adjustment flag: a control-adjustment table, a report point name
 * for viewing and a concentration-grouping flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
        public string ReportPointForView { get; set; }
        public bool GroupByConcentration { get; set; }
    }
}
