/*
 * Plain data holder for the sensorgram chart settings kept in a template: two display flags plus
 * the template forms of chart settings, report point choices and caption.
 * SensorgramChartSettingsTemplateMapper fills and reads it.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template
{
    public class SensorgramChartSettingsTemplateModel
    {
        public bool IsInjectionsShown { get; set; }
        public bool ShowBoundaryLines { get; set; }
        public ChartSettingsTemplateModel ChartSettingsModel { get; set; }
        public ShowReportPointChoicesTemplateModel ShowReportPointChoicesModel { get; set; }
        public ChartCaptionTemplateModel ChartCaptionModel { get; set; }
    }
}
