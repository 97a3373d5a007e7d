/*
 * Copies every chart setting from a template onto an evaluation's chart settings model, including
 * both axis scales. Any null argument throws ArgumentNullException before anything is copied; the
 * logger is checked but not used.
 */
using System;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template
{
    public static class ChartSettingsTemplateApplier
    {
        public static bool Apply(ChartSettingsTemplateModel templateModel, ChartSettingsModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            evaluationModel.IsMajorXGridLinesShown = templateModel.IsMajorXGridLinesShown;
            evaluationModel.IsMajorYGridLinesShown = templateModel.IsMajorYGridLinesShown;
            evaluationModel.IsMinorXGridLinesShown = templateModel.IsMinorXGridLinesShown;
            evaluationModel.IsMinorYGridLinesShown = templateModel.IsMinorYGridLinesShown;
            evaluationModel.XAxisScale.IsAutoScale = templateModel.IsXAutoScale;
            evaluationModel.XAxisScale.IsLogarithmic = templateModel.IsXLogarithmic;
            evaluationModel.YAxisScale.IsAutoScale = templateModel.IsYAutoScale;
            evaluationModel.YAxisScale.IsLogarithmic = templateModel.IsYLogarithmic;
            evaluationModel.LegendPlacementLocation = templateModel.LegendPlacementLocation;
            // A new FloatRange is built for each axis even when that axis auto-scales, so the
            // stored manual limits are replaced as well.
            evaluationModel.XAxisScale.Scale = new FloatRange(templateModel.MinXScale, templateModel.MaxXScale);
            evaluationModel.YAxisScale.Scale = new FloatRange(templateModel.MinYScale, templateModel.MaxYScale);
            evaluationModel.IsReferenceLineShown = templateModel.IsReferenceLineShown;
            evaluationModel.SelectedColorByName = templateModel.SelectedColorByName;
            // Returns true whenever it completes; the only other outcome is an exception.
            return true;
        }
    }
}
