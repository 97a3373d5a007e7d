/*
 * Applies a saved molecular-weight template setting to a live MwAdjustmentModel and returns
 * whether the setting could be honored. Turning adjustment off succeeds in every case. Turning it
 * on needs at least one sample point with a nonzero molecular weight. On failure it logs
 * MolecularWeightAdjustmentNotAvailable, clears UseAdjustments and recomputes with adjustment off.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment.Template
{
    internal static class MolecularWeightAdjustmentTemplateApplier
    {
        public static bool Apply(MolecularWeightAdjustmentTemplateModel templateModel, MwAdjustmentModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) { throw new ArgumentNullException(nameof(templateModel)); }
            if (evaluationModel == null) { throw new ArgumentNullException(nameof(evaluationModel)); }
            if (logger == null) { throw new ArgumentNullException(nameof(logger)); }

            if (ApplyPrivate(templateModel, evaluationModel))
            {
                return true;
            }
            logger.Add(EvaluationTemplateMessageType.MolecularWeightAdjustmentNotAvailable);
            evaluationModel.UseAdjustments = false;
            // This recomputation also stores the cleared flag in the entity, because the helper
            // below starts with WriteToEntity.
            ApplyAdjustments(evaluationModel);
            return false;
        }

        private static bool ApplyPrivate(MolecularWeightAdjustmentTemplateModel templateModel, MwAdjustmentModel evaluationModel)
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
        /// Order: persist settings, reassign local report points, then recompute from them.
        /// </summary>
        static void ApplyAdjustments(AdjustedModelBase evaluationModel)
        {
            evaluationModel.WriteToEntity();
            evaluationModel.AssignLocalReportPoints();
            evaluationModel.ApplyAdjustments();
        }
    }
}
