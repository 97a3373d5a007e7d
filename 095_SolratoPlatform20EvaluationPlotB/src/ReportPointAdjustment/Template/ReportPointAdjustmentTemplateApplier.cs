/*
 * Applies a full report-point adjustment template to a ReportPointAdjustmentModel. The top-level
 * response type and UseAdjustments flag are set, written to the entity and applied first. The
 * blank subtraction, molecular weight, capture and control sub-templates then follow in that fixed
 * order, each through its own applier. Each sub-model that ends up with UseAdjustments set is
 * handed to the parent's ApplyAdjustment. The result is true only if every sub-applier succeeded.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.Template
{
    internal static class ReportPointAdjustmentTemplateApplier
    {
        public static bool Apply(ReportPointAdjustmentTemplateModel templateModel, ReportPointAdjustmentModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) { throw new ArgumentNullException(nameof(templateModel)); }
            if (evaluationModel == null) { throw new ArgumentNullException(nameof(evaluationModel)); }
            if (logger == null) { throw new ArgumentNullException(nameof(logger)); }

            // The response type is updated before the flag is set and the entity written, so both
            // the stored settings and the recomputation use the template's response type.
            evaluationModel.UpdateAdjustmentResponseType(templateModel.AdjustmentResponseType);
            evaluationModel.UseAdjustments = templateModel.UseAdjustments;
            evaluationModel.WriteToEntity();
            evaluationModel.ApplyAdjustments();

            return ApplyAll();

            //local method
            bool ApplyAll()
            {
                // A failing sub-applier only clears this flag. The remaining sub-templates are
                // still applied, so one unavailable adjustment does not block the others.
                var allApplied = true;

                var blankSubtractionModel = evaluationModel.BlankSubtractionModel;
                if (!BlankSubtractionTemplateApplier.Apply(templateModel.BlankSubtractionModel, blankSubtractionModel, logger)) { allApplied = false; }
                ApplyAdjustment(evaluationModel, blankSubtractionModel);

                var mwAdjustmentModel = evaluationModel.MwAdjustmentModel;
                if (!MolecularWeightAdjustmentTemplateApplier.Apply(templateModel.MolecularWeightAdjustmentModel, mwAdjustmentModel, logger)) { allApplied = false; }
                ApplyAdjustment(evaluationModel, mwAdjustmentModel);

                var captureAdjustmentModel = evaluationModel.CaptureAdjustmentModel;
                if (!CaptureAdjustmentTemplateApplier.Apply(templateModel.CaptureAdjustmentModel, captureAdjustmentModel, logger)) { allApplied = false; }
                ApplyAdjustment(evaluationModel, captureAdjustmentModel);

                var adjustmentForControlModel = evaluationModel.AdjustmentForControlModel;
                if (!AdjustmentForControlTemplateApplier.Apply(templateModel.AdjustmentForControlModel, adjustmentForControlModel, logger)) { allApplied = false; }
                ApplyAdjustment(evaluationModel, adjustmentForControlModel);

                return allApplied;
            }
        }

        /// <summary>
        /// Skips sub-models whose UseAdjustments is false, such as one whose applier failed and
        /// cleared the flag, so only active adjustments reach the parent model.
        /// </summary>
        static void ApplyAdjustment(ReportPointAdjustmentModel evaluationModel,
                                    EvaluationManagement.ReportPointAdjustment.AdjustedModelBase evaluationAdjustmentModel)
        {
            if (evaluationAdjustmentModel.UseAdjustments)
            {
                evaluationModel.ApplyAdjustment(evaluationAdjustmentModel);
            }
        }
    }
}
