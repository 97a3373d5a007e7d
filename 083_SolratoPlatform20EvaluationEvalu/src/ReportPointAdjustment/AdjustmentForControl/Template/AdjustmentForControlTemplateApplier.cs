/*
 * Applies a whole saved adjustment template to a live adjustment model. ApplyAll tries the full
 * template. On failure, Apply logs AdjustmentForControlsNotAvailable, turns adjustments off and
 * still recomputes. Both paths end in ApplyAdjustments, so the entity and the adjusted results
 * always follow the final state.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template
{
    public static class AdjustmentForControlTemplateApplier
    {
        public static bool Apply(AdjustmentForControlTemplateModel templateModel, AdjustmentForControlModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException("templateModel");
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException("evaluationModel");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (ApplyAll(templateModel, evaluationModel, logger))
            {
                return true;
            }

            // Row selections that were applied before the failure stay in place, but adjustments
            // are switched off.
            logger.Add(EvaluationTemplateMessageType.AdjustmentForControlsNotAvailable);
            evaluationModel.UseAdjustments = false;
            ApplyAdjustments(evaluationModel);
            
            return false;
        }

        static bool ApplyAll(AdjustmentForControlTemplateModel templateModel, AdjustmentForControlModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            // A template with adjustments off applies nothing else and counts as success.
            if (!templateModel.UseAdjustments)
            {
                evaluationModel.UseAdjustments = false;
                ApplyAdjustments(evaluationModel);
                return true;
            }

            evaluationModel.UseAdjustments = true;

            // The view report point must be among the available sample report points, with true
            // passed to the lookup. Otherwise the whole template fails before any row is touched.
            if (evaluationModel.FindAvailableSampleReportPoints(true).Contains(templateModel.ReportPointForView))
            {
                evaluationModel.SelectedReportPointTypeToView = templateModel.ReportPointForView;
            }
            else
            {
                return false;
            }

            if (!ApplyRows(templateModel, evaluationModel, logger))
            {
                return false;
            }

            ApplyAdjustments(evaluationModel);

            return true;
        }

        static bool ApplyRows(AdjustmentForControlTemplateModel templateModel, AdjustmentForControlModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            bool success = true;

            // Template rows are matched to live rows by Channel and FlowCell. Template rows with
            // no match are skipped without counting as failures, and live rows missing from the
            // template are left unchanged.
            foreach (var templateRowModel in templateModel.TableRows)
            {
                var evaluationRowModel =
                    evaluationModel.TableModel.Items.FirstOrDefault(m => m.Channel == templateRowModel.Channel
                                                                         && m.FlowCell == templateRowModel.FlowCell);
                if (evaluationRowModel != null)
                {
                    if (!AdjustmentForControlTableRowTemplateApplier.Apply(templateRowModel, evaluationRowModel, logger))
                    {
                        // Failure is recorded, but the loop goes on, so later rows are still
                        // applied.
                        success = false;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Writes the model state to its entity, then assigns local report points, then applies the
        /// adjustments, in that fixed order.
        /// </summary>
        static void ApplyAdjustments(AdjustedModelBase evaluationModel)
        {
            evaluationModel.WriteToEntity();
            evaluationModel.AssignLocalReportPoints();
            evaluationModel.ApplyAdjustments();
        }
    }
}
