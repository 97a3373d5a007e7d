/*
 * Holds the rows of a control adjustment table together with a selected row number.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// Serialization container for ListControl2 Control.
    /// </summary>
    public class AdjustmentForControlTableEntity
    {
        public int SelectedRow { get; set; }
        /// <summary>
        /// No constructor creates this list, so it is null until assigned.
        /// </summary>
        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }
}
