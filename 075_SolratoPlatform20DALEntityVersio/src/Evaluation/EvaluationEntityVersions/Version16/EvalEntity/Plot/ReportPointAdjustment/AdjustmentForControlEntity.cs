/*
 * Control adjustment that adds a control table, a report point name for viewing and a
 * group-by-concentration flag to the inherited switch.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
        public string ReportPointForView { get; set; }
        public bool GroupByConcentration { get; set; }
    }
}
