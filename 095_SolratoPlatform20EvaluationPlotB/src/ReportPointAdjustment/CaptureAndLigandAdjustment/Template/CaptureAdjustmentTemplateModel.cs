/*
 * Holds only whether the capture template turns adjustment on.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment.Template
{
    public class CaptureAdjustmentTemplateModel
    {
        public bool UseAdjustments { get; set; }
    }
}
