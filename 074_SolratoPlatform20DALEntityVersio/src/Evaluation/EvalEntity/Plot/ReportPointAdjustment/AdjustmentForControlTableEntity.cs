/*
 * Holds the control adjustment rows and a selected row index. Nothing here keeps SelectedRow
 * inside the Rows range.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlTableEntity
    {
        public int SelectedRow { get; set; }

        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }
}
