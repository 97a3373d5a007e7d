/*
 * Holds only whether the molecular-weight template turns adjustment on.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment.Template
{
    public class MolecularWeightAdjustmentTemplateModel
    {
        public bool UseAdjustments { get; set; }
    }
}
