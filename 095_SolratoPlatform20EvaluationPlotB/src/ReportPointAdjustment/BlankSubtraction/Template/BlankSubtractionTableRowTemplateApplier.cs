/*
 * Rejects null arguments, then copies a template row's chosen subtraction type onto an evaluation
 * row.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template
{
    internal static class BlankSubtractionTableRowTemplateApplier
    {
        public static void Apply(BlankSubtractionTableRowTemplateModel templateModel, BlankSubtractionTableRowModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            // Only the subtraction type is copied, because the caller has already matched this row
            // on channel and flow cell.
            evaluationModel.SelectedSubtractionType = templateModel.SelectedSubtractionType;
        }
    }
}
