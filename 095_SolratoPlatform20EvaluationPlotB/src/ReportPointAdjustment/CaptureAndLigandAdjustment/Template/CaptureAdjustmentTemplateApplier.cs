/*
 * Applies a saved capture-adjustment template setting to a live CaptureAdjustmentModel and returns
 * whether the setting could be honored. A template that turns adjustment off succeeds in every
 * case. One that turns it on succeeds only when the model has at least one report point. On
 * failure, a CaptureAdjustmentNotAvailable message is logged and the model's UseAdjustments is
 * cleared.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment.Template
{
    internal static class CaptureAdjustmentTemplateApplier
    {
        public static bool Apply(CaptureAdjustmentTemplateModel templateModel, CaptureAdjustmentModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) { throw new ArgumentNullException(nameof(templateModel)); }
            if (evaluationModel == null) { throw new ArgumentNullException(nameof(evaluationModel)); }
            if (logger == null) { throw new ArgumentNullException(nameof(logger)); }

            if (ApplyAll(templateModel, evaluationModel))
            {
                return true;
            }

            logger.Add(EvaluationTemplateMessageType.CaptureAdjustmentNotAvailable);
            evaluationModel.UseAdjustments = false;

            return false;
        }

        private static bool ApplyAll(CaptureAdjustmentTemplateModel templateModel, CaptureAdjustmentModel evaluationModel)
        {
            if (!templateModel.UseAdjustments)
            {
                evaluationModel.UseAdjustments = false;
                ApplyAdjustments(evaluationModel);
                return true;
            }

            if (!evaluationModel.AdjustmentPossible)
            {
                return false;
            }

            evaluationModel.UseAdjustments = true;
            ApplyAdjustments(evaluationModel);

            return true;
        }

        /// <summary>
        /// Settings are persisted first, then local report points are reassigned, then the model
        /// recomputes, so the recomputation starts from freshly assigned points.
        /// </summary>
        static void ApplyAdjustments(AdjustedModelBase evaluationModel)
        {
            evaluationModel.WriteToEntity();
            evaluationModel.AssignLocalReportPoints();
            evaluationModel.ApplyAdjustments();
        }
    }
}
