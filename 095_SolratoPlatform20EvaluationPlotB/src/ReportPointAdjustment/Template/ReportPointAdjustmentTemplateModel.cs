/*
 * Carries a report-point adjustment template. It holds a top-level flag and response type, plus
 * one template model per sub-adjustment. The template applier applies these in the order blank
 * subtraction, molecular weight, capture, control.
 */
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.Template
{
    public class ReportPointAdjustmentTemplateModel
    {
        /// <summary>
        /// Applied to the parent model before any sub-template, while each sub-template keeps its
        /// own UseAdjustments flag.
        /// </summary>
        public bool UseAdjustments { get; set; }

        public BlankSubtractionTemplateModel BlankSubtractionModel { get; set; }

        public MolecularWeightAdjustmentTemplateModel MolecularWeightAdjustmentModel { get; set; }

        public CaptureAdjustmentTemplateModel CaptureAdjustmentModel { get; set; }

        public AdjustmentForControlTemplateModel AdjustmentForControlModel { get; set; }

        public EvaluationManagement.ReportPointAdjustment.AdjustmentResponseType AdjustmentResponseType { get; set; }
    }
}
