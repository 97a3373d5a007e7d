/*
 * Copies a saved row template onto one live table row. Each saved choice is applied only when the
 * row offers it; otherwise the method records a failure and keeps going, so the other fields are
 * still applied. It returns false when any part could not be applied. The logger is only
 * null-checked here.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template
{
    static class AdjustmentForControlTableRowTemplateApplier
    {
        public static bool Apply(AdjustmentForControlTableRowTemplateModel templateModel, AdjustmentForControlTableRowModel evaluationModel, IEvaluationTemplateLogger logger)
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

            bool success = true;

            // The report point is checked against the row's own list, so a point missing from this
            // row leaves its current selection unchanged.
            if (evaluationModel.ReportPointList.Contains(templateModel.SelectedReportPoint))
            {
                evaluationModel.SelectedReportPoint = templateModel.SelectedReportPoint;
            }
            else
            {
                success = false;
            }

            // The control is derived from the template's fit and is not copied from the template.
            // Any fit other than None takes the row's default positive control, and None takes the
            // None entry. Single throws unless the list has exactly one None entry.
            evaluationModel.SelectedPositiveControl =
                templateModel.SelectedPositiveFit != FitType.None
                ? AdjustedTableRowModelBase.GetDefaultSelectedPositiveControl(evaluationModel.PositiveControlList)
                : evaluationModel.PositiveControlList.Single(c => ReportPointControlType.None == c.ControlType);

            // The fit is matched by its AsString text against the row's string options.
            if (evaluationModel.PositiveFitList.Contains(AdjustmentForControlFitType.AsString(templateModel.SelectedPositiveFit)))
            {
                evaluationModel.SelectedPositiveFit = templateModel.SelectedPositiveFit;
            }
            else
            {
                success = false;
            }

            if (templateModel.UseFitForNegativeControl)
            {
                // The fit is reset first, so if the template's negative fit is not offered the row
                // ends at None instead of keeping an older fit.
                evaluationModel.SelectedNegativeFit = FitType.None;

                // Takes the first control that is not None; a row with only a None entry counts as
                // a failure.
                var control = evaluationModel.NegativeControlList.FirstOrDefault(n => n.ControlType != ReportPointControlType.None);
                if (control != null)
                {
                    evaluationModel.SelectedNegativeControl = control;
                }
                else
                {
                    success = false;
                }

                if (evaluationModel.NegativeFitList.Contains(AdjustmentForControlFitType.AsString(templateModel.SelectedNegativeFit)))
                {
                    evaluationModel.SelectedNegativeFit = templateModel.SelectedNegativeFit;
                }
                else
                {
                    success = false;
                }
            }
            else
            {
                // When the template does not use a negative fit, the negative side is switched off
                // with the None control and the None fit. Single throws unless exactly one None
                // entry exists.
                evaluationModel.SelectedNegativeControl = evaluationModel.NegativeControlList.Single(c => ReportPointControlType.None == c.ControlType);
                evaluationModel.SelectedNegativeFit = FitType.None;
            }

            return success;
        }
    }
}
