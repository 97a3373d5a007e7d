/*
 * The control adjustment table: its list of rows and an integer SelectedRow.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
{
    using System.Collections.Generic;

    public class AdjustmentForControlTableEntity
    {
        public int SelectedRow { get; set; }
        public List<AdjustmentForControlTableRowEntity> Rows { get; set; }
    }
}
