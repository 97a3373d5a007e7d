/*
 * A table of control adjustment rows with a selected row index; Rows starts null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableEntity
    {
        public int SelectedRow { get; set; }
        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }
}
