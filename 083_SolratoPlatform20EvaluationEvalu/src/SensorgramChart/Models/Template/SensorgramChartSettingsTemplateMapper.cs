/*
 * Converts sensorgram chart settings between the persisted entity and the template model in both
 * directions. The two display flags are copied directly, while chart settings, report point
 * choices and caption are delegated to their own template mappers.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template
{
    internal class SensorgramChartSettingsTemplateMapper
    {
        /// <summary>
        /// Members of the entity are read directly, so the entity must not be null; the outer chart
        /// mapper checks only its own argument.
        /// </summary>
        public static SensorgramChartSettingsTemplateModel MapToModel(SensorgramChartSettingsEntity entity)
        {
            return new SensorgramChartSettingsTemplateModel
            {
                ChartSettingsModel = ChartSettingsTemplateMapper.MapToModel(entity.ChartSettingsEntity),
                IsInjectionsShown = entity.IsInjectionsShown,
                ShowBoundaryLines = entity.ShowBoundaryLines,
                ShowReportPointChoicesModel = ShowReportPointChoicesTemplateMapper.MapToModel(entity.ShowReportPointChoicesEntity),
                ChartCaptionModel = ChartCaptionTemplateMapper.MapToModel(entity.ChartCaptionEntity)
            };
        }

        /// <summary>
        /// Builds a fresh entity from the model's values; the model and its three nested template
        /// models are passed on as they are.
        /// </summary>
        public static SensorgramChartSettingsEntity MapToEntity(SensorgramChartSettingsTemplateModel model)
        {
            return new SensorgramChartSettingsEntity
            {
                ChartSettingsEntity = ChartSettingsTemplateMapper.MapToEntity(model.ChartSettingsModel),
                IsInjectionsShown = model.IsInjectionsShown,
                ShowBoundaryLines = model.ShowBoundaryLines,
                ShowReportPointChoicesEntity = ShowReportPointChoicesTemplateMapper.MapToEntity(model.ShowReportPointChoicesModel),
                ChartCaptionEntity = ChartCaptionTemplateMapper.MapToEntity(model.ChartCaptionModel)
            };
        }
    }
}
