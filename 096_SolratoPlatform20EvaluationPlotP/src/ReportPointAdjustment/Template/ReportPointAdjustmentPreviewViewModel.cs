/*
 * Turns a report point adjustment template model into preview sections for display. CreateSections
 * is an iterator, so nothing is built until the result is enumerated, and the model is read at
 * that time; enumerating twice rebuilds the sections from the model's current state. It yields
 * five sections in a fixed order: adjustments, blank subtraction, molecular weight,
 * capture/ligand, and adjustment for controls. Only the blank subtraction and control sections
 * gain table rows, and only when their UseAdjustments flag is true.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.Template;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.Template
{
    internal class ReportPointAdjustmentPreviewViewModel : PropertyChangedNotifier
    {
        private ReportPointAdjustmentTemplateModel Model { get; set; }

        public ReportPointAdjustmentPreviewViewModel(ReportPointAdjustmentTemplateModel model)
        {
            Model = model;
        }
        public IEnumerable<PreviewSection> CreateSections()
        {
            var adjustment = new PlotCurvePointSourceDisplayNames("", Model.AdjustmentResponseType);
            yield return new PreviewSection("Adjustments", new PreviewRow("Response type", adjustment.FindAdjustedColumnHeading()));

            var blankSubtraction = new PreviewSection("Blank subtraction", new PreviewRow("Perform blank subtraction", Model.BlankSubtractionModel.UseAdjustments));
            if (Model.BlankSubtractionModel.UseAdjustments)
            {
                var converter = new BlankSubtractionTypeConverter();
                blankSubtraction.Add(new PreviewRow("View adjustments for", Model.BlankSubtractionModel.ReportPointForDisplay));
                // The "Row" entry acts as a header for the indented per-row lines that follow it.
                blankSubtraction.Add(new PreviewRow("Row", "Subtraction settings"));
                foreach (BlankSubtractionTableRowTemplateModel row in Model.BlankSubtractionModel.TableRows)
                {
                    // The subtraction type text comes from BlankSubtractionTypeConverter; for
                    // example, a row set to AverageNearest shows "  Average nearest". If Convert
                    // returns null, the concatenation yields just the two spaces.
                    blankSubtraction.Add(new PreviewRow("  Channel " + row.Channel.ToString(CultureInfo.CurrentCulture) + ", flow cell " + row.FlowCell.ToDisplayName(), "  " + (string)converter.Convert(row.SelectedSubtractionType, typeof(string), null, CultureInfo.CurrentCulture)));
                }
            }
            yield return blankSubtraction;

            yield return new PreviewSection("Molecular weight adjustment", new PreviewRow("Perform adjustment", Model.MolecularWeightAdjustmentModel.UseAdjustments));

            yield return new PreviewSection("Capture/ligand adjustment", new PreviewRow("Perform adjustment", Model.CaptureAdjustmentModel.UseAdjustments));

            var adjustmentForControls = new PreviewSection("Adjustment for controls", new PreviewRow("Perform adjustment", Model.AdjustmentForControlModel.UseAdjustments));
            if(Model.AdjustmentForControlModel.UseAdjustments)
            {
                adjustmentForControls.Add(new PreviewRow("View adjustments for", Model.AdjustmentForControlModel.ReportPointForView));
                var headerLabel = "Report point, positive fit, use negative control";
                // The header gains ", negative fit" if at least one row uses a negative-control
                // fit, so it matches the widest row. Rows that do not use one simply have fewer
                // parts.
                if (Model.AdjustmentForControlModel.TableRows.Any(r => r.UseFitForNegativeControl)) 
                    headerLabel += ", negative fit";
                
                adjustmentForControls.Add(new PreviewRow("Row", headerLabel));
                foreach (AdjustmentForControlTableRowTemplateModel row in Model.AdjustmentForControlModel.TableRows)
                {
                    var leftTableRow = "  Channel " + row.Channel.ToString(CultureInfo.CurrentCulture) + ", flow cell " + row.FlowCell.ToDisplayName();
                    // Example: a row with report point R, positive fit text P and no
                    // negative-control fit shows "  R, P, No". With UseFitForNegativeControl true
                    // it shows "  R, P, Yes, N", where N is the negative fit text.
                    var rightTableRow = "  " + row.SelectedReportPoint + ", " + AdjustmentForControlFitType.AsString(row.SelectedPositiveFit) + ", " + ToYesNo(row.UseFitForNegativeControl);
                    if (row.UseFitForNegativeControl)
                        rightTableRow += ", " + AdjustmentForControlFitType.AsString(row.SelectedNegativeFit);

                    adjustmentForControls.Add(new PreviewRow(leftTableRow, rightTableRow));

                }
            }
            yield return adjustmentForControls;
        }
        /// <summary>
        /// Renders a flag as Yes or No for the control table rows.
        /// </summary>
        private static string ToYesNo(bool value)
        {
            return value ? "Yes" : "No";
        }
    }
}
