/*
 * Adjustment-for-control settings: a table of rows, a report point string for viewing and a
 * group-by-concentration flag, on top of the inherited use flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
        public string ReportPointForView { get; set; }
        public bool GroupByConcentration { get; set; }
    }
}
