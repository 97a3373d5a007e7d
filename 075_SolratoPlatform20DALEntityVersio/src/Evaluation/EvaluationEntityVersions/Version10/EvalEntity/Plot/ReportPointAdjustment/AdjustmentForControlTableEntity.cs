/*
 * Holds the adjustment-for-control rows and an integer selected row; the list stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableEntity
    {
        public int SelectedRow { get; set; }
        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }
}
