/*
 * Converts a plot between its stored PlotEntity form and PlotTemplateModel, in both directions.
 * Each section is handed to its own section mapper, and the base item mapper then fills the fields
 * common to all evaluation items. MapToModel and MapToEntity cover the same sections one for one,
 * so a section added to one method must also be added to the other, or it will not survive a round
 * trip. The grouping mode is converted by name between PlotCurveGroupingMode and
 * PlotCurveGroupingModeDal, so the two enums need matching member names. A null argument throws.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public static class PlotTemplateMapper
    {
        #region static methods

        /// <summary>
        /// Each section of the entity goes to its section mapper as is. Whether a missing section
        /// is accepted depends on that mapper; the right axis mapper, for example, throws on null.
        /// </summary>
        public static PlotTemplateModel MapToModel(PlotEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // A new PlotCurveSourceTemplateMapper is created for the columns on every call, so no
            // mapper state carries over between conversions.
            var templateModel = new PlotTemplateModel
            {
                GuiState = PlotGuiStateTemplateMapper.MapToModel(entity.GuiState),
                VariableAndResponseInjections =
                    VariableAndResponseInjectionsTemplateMapper.MapToModel(entity.VariableAndResponseInjections),
                CurveFilterModel = CurveFilterTemplateMapper.MapToModel(entity.CurveFilter),
                GroupingModel = GroupingTemplateMapper.MapToModel(entity.Grouping),
                GroupingMode = EnumConverter.MapByName<PlotCurveGroupingMode>(entity.GroupingMode),
                ThumbnailSettings = ThumbnailSettingsTemplateMapper.MapToModel(entity.ThumbnailSettings),
                ChartSettingsModel = ChartSettingsTemplateMapper.MapToModel(entity.ChartSettings),
                RightAxisSettings = RightAxisSettingsTemplateMapper.MapToModel(entity.RightAxisSettings),
                ReportPointAdjustmentModel =
                    ReportPointAdjustmentTemplateMapper.MapToModel(entity.ReportPointAdjustment),
                ColumnsModel =
                    ColumnsTemplateMapper.MapToModel(entity.Columns, new PlotCurveSourceTemplateMapper()),
                AxisSettings = AxisSettingsTemplateMapper.MapToModel(entity.AxisSettings),
                BoundariesSettings = BoundariesTemplateMapper.MapToModel(entity.Boundaries),
                SensorgramChartModel = SensorgramChartTemplateMapper.MapToModel(entity.SensorgramChartEntity),
                ChartCaptionModel = ChartCaptionTemplateMapper.MapToModel(entity.ChartCaption),
                DataLabelsModel = DataLabelsTemplateMapper.MapToModel(entity.DataLabels),
                CurveAnalysisModel = CurveAnalysisSettingTemplateMapper.MapToModel(entity.CurveAnalysisSettings),
                BlsMachineLearningModel = BlsMachineLearningTemplateMapper.MapToModel(entity.BlsMachineLearning)
            };
            // Runs after the initializer and fills the common item fields on the same
            // templateModel instance that is returned.
            EvaluationItemBaseTemplateMapper.MapToModel(templateModel, entity);

            return templateModel;
        }

        /// <summary>
        /// Mirrors MapToModel section by section, building a new entity from the template.
        /// </summary>
        public static PlotEntity MapToEntity(PlotTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            var entity = new PlotEntity
            {
                GuiState = PlotGuiStateTemplateMapper.MapToEntity(model.GuiState),
                VariableAndResponseInjections =
                    VariableAndResponseInjectionsTemplateMapper.MapToEntity(model.VariableAndResponseInjections),
                CurveFilter = CurveFilterTemplateMapper.MapToEntity(model.CurveFilterModel),
                Grouping = GroupingTemplateMapper.MapToEntity(model.GroupingModel),
                GroupingMode = EnumConverter.MapByName<PlotCurveGroupingModeDal>(model.GroupingMode),
                ThumbnailSettings = ThumbnailSettingsTemplateMapper.MapToEntity(model.ThumbnailSettings),
                ChartSettings = ChartSettingsTemplateMapper.MapToEntity(model.ChartSettingsModel),
                RightAxisSettings = RightAxisSettingsTemplateMapper.MapToEntiy(model.RightAxisSettings),
                ReportPointAdjustment = ReportPointAdjustmentTemplateMapper.MapToEntity(model.ReportPointAdjustmentModel),
                Columns = ColumnsTemplateMapper.MapToEntity(model.ColumnsModel, new PlotCurveSourceTemplateMapper()),
                AxisSettings = AxisSettingsTemplateMapper.MapToEntity(model.AxisSettings),
                Boundaries = BoundariesTemplateMapper.MapToEntity(model.BoundariesSettings),
                SensorgramChartEntity = SensorgramChartTemplateMapper.MapToEntity(model.SensorgramChartModel),
                ChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.ChartCaptionModel),
                DataLabels = DataLabelsTemplateMapper.MapToEntity(model.DataLabelsModel),
                CurveAnalysisSettings = CurveAnalysisSettingTemplateMapper.MapToEntity(model.CurveAnalysisModel),
                BlsMachineLearning = BlsMachineLearningTemplateMapper.MapToEntity(model.BlsMachineLearningModel)
            };
            // The base mapper takes its arguments as (entity, model) here, the reverse of the
            // (model, entity) order used in MapToModel.
            EvaluationItemBaseTemplateMapper.MapToEntity(entity, model);

            return entity;
        }

        #endregion
    }
}
