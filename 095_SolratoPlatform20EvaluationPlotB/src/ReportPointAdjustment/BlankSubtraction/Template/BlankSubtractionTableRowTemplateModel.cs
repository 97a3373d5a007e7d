/*
 * Holds one row of a blank subtraction template, identified by channel and flow cell.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template
{
    public class BlankSubtractionTableRowTemplateModel
    {
        public short Channel { get; set; }

        public EvaluationManagement.DataModels.FlowCellType FlowCell { get; set; }

        public BlankSubtractionType SelectedSubtractionType { get; set; }
    }
}
