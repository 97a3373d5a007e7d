/*
 * Saved template shape: the report point to view, whether adjustments are on, and the rows that
 * are matched by channel and flow cell.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template
{
    public class AdjustmentForControlTemplateModel
    {
        public string ReportPointForView { get; set; }
        public bool UseAdjustments { get; set; }

        public IEnumerable<AdjustmentForControlTableRowTemplateModel> TableRows { get; set; }
    }
}
