/*
 * Applies a saved blank subtraction template to an evaluation's blank subtraction model. After the
 * null checks, ApplyAll either only switches adjustments off, or switches them on, takes the
 * report point to display, and copies each template row's subtraction type onto the evaluation row
 * with the same channel and flow cell. Every path then ends in ApplyAdjustments, which writes the
 * model to its entity, assigns local report points and applies the adjustments.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template
{
    internal static class BlankSubtractionTemplateApplier
    {
        /// <summary>
        /// Returns true when ApplyAll returns true. Otherwise it logs that the blank is not
        /// available, turns adjustments off, still recalculates, and returns false.
        /// </summary>
        public static bool Apply(BlankSubtractionTemplateModel templateModel, BlankSubtractionModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            if (ApplyAll(templateModel, evaluationModel, logger)) return true;

            logger.Add(EvaluationTemplateMessageType.BlankSubtractionBlankNotAvailable);
            evaluationModel.UseAdjustments = false;
            ApplyAdjustments(evaluationModel);
            return false;
        }

        private static bool ApplyAll(BlankSubtractionTemplateModel templateModel, BlankSubtractionModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            // A template with adjustments off overwrites nothing else; the evaluation's rows and
            // display point stay as they are, and the stage is saved and recalculated as off.
            if (!templateModel.UseAdjustments)
            {
                evaluationModel.UseAdjustments = false;
                ApplyAdjustments(evaluationModel);
                return true;
            }

            evaluationModel.UseAdjustments = true;
            evaluationModel.SelectedReportPointTypeToView = templateModel.ReportPointForDisplay;
            ApplyRows(templateModel, evaluationModel, logger);
            ApplyAdjustments(evaluationModel);
            return true;
        }

        /// <summary>
        /// Template rows with no evaluation row of the same channel and flow cell are skipped
        /// without logging. Evaluation rows with no template row keep their settings, and when
        /// several evaluation rows match, only the first one changes.
        /// </summary>
        private static void ApplyRows(BlankSubtractionTemplateModel templateModel, BlankSubtractionModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            foreach (var templateRowModel in templateModel.TableRows)
            {
                var model = evaluationModel.TableModel.Items.FirstOrDefault(m =>
                    m.Channel == templateRowModel.Channel &&
                    m.FlowCell == templateRowModel.FlowCell);

                if (model != null)
                {
                    BlankSubtractionTableRowTemplateApplier.Apply(templateRowModel, model, logger);
                }
            }
        }

        /// <summary>
        /// Every path runs these three steps in this order, so the entity holds the model's new
        /// settings before report points are assigned and adjustments applied.
        /// </summary>
        private static void ApplyAdjustments(AdjustedModelBase evaluationModel)
        {
            evaluationModel.WriteToEntity();
            evaluationModel.AssignLocalReportPoints();
            evaluationModel.ApplyAdjustments();
        }
    }
}
