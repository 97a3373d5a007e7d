/*
 * Control adjustment settings: a row table, a report point name for the view, a
 * group-by-concentration flag and the inherited UseAdjustments flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }

        public string ReportPointForView { get; set; }

        public bool GroupByConcentration { get; set; }
    }
}
