/*
 * Plain data for one saved table row. Channel and FlowCell identify the row, and the remaining
 * fields hold its report-point and fit choices.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template
{
    public class AdjustmentForControlTableRowTemplateModel
    {
        public short Channel { get; set; }
        public FlowCellType FlowCell { get; set; }

        public string SelectedReportPoint { get; set; }

        public FitType SelectedPositiveFit { get; set; }

        public bool UseFitForNegativeControl { get; set; }
        public FitType SelectedNegativeFit { get; set; }
    }
}
