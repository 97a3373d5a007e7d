/*
 * A table of control adjustment rows plus the index of the selected row; Rows starts null, not
 * empty.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableEntity
    {
        public int SelectedRow { get; set; }

        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }
}
