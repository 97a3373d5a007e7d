/*
 * Copies the values of a sensorgram chart settings template onto the live settings model of an
 * evaluation, delegating each nested part to its own applier.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template
{
    public static class SensorgramChartSettingsTemplateApplier
    {
        /// <summary>
        /// All three arguments are checked before anything is written, so a null argument throws
        /// ArgumentNullException and leaves the model unchanged. IsInjectionsShown is set first.
        /// Then chart settings, report point choices and caption go to their own appliers with the
        /// same logger, so a failure in a later applier leaves the earlier steps applied.
        /// </summary>
        public static void Apply(
            SensorgramChartSettingsTemplateModel templateModel,
            SensorgramChartSettingsModel evaluationModel, IEvaluationTemplateLogger logger)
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

            evaluationModel.IsInjectionsShown = templateModel.IsInjectionsShown;
            ChartSettingsTemplateApplier.Apply(templateModel.ChartSettingsModel, evaluationModel.ChartSettingsModel, logger);
            ShowReportPointChoicesTemplateApplier.Apply(templateModel.ShowReportPointChoicesModel, evaluationModel.ShowReportPointChoicesModel, logger);
            ChartCaptionTemplateApplier.Apply(templateModel.ChartCaptionModel, evaluationModel.ChartCaptionModel, logger);
        }
    }
}
