/*
 * Converts a sensorgram evaluation item between its stored entity form and its template model, in
 * both directions. Each part, such as curve filter, grouping, GUI state, thumbnail settings,
 * injections and columns, is handed to its own template mapper, and the results are put together
 * in a new object. The grouping mode moves between two different enum types through
 * EnumConverter.MapByName. In each direction EvaluationItemBaseTemplateMapper runs last and works
 * on the object that has already been built.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Table.Template;
using SensorgramCurveGroupingModeDal = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram.SensorgramCurveGroupingModeDal;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template
{
    using System;
    using EnumConverter = DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

    public static class SensorgramTemplateMapper
    {
        public static SensorgramTemplateModel MapToModel(SensorgramEntity entity)
        {
            // Only the top-level argument is checked here. Nested parts are passed to the
            // sub-mappers as they are.
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // The entity keeps the curve subtraction and chart settings under ChartTabEntity,
            // while the model holds them as two top-level properties. The tab wrapper is therefore
            // flattened away here. Columns are mapped with a new
            // SensorgramCurveSourceTemplateMapper instance on every call.
            var model = new SensorgramTemplateModel
            {
                CurveSubtractionModel = CurveSubtractionTemplateMapper.MapToModel(entity.ChartTabEntity.CurveSubtractionEntity),
                SensorgramChartModel = SensorgramChartTemplateMapper.MapToModel(entity.ChartTabEntity.SensorgramChartEntity),

                CurveFilterModel = CurveFilterTemplateMapper.MapToModel(entity.CurveFilterEntity),
                GroupingModel = GroupingTemplateMapper.MapToModel(entity.GroupingEntity),
                GroupingMode = EnumConverter.MapByName<SensorgramCurveGroupingMode>(entity.GroupingMode),
                GuiState = SensorgramGuiStateTemplateMapper.MapToModel(entity.GuiState),
                ThumbnailSettings = ThumbnailSettingsTemplateMapper.MapToModel(entity.ThumbnailSettings),
                VariableAndResponseInjections = VariableAndResponseInjectionsTemplateMapper.MapToModel(entity.VariableAndResponseInjections),
                ColumnsModel = ColumnsTemplateMapper.MapToModel(entity.Columns, new SensorgramCurveSourceTemplateMapper())
            };

            // The base mapper takes the finished model and the source entity and returns nothing.
            // It runs after the initializer so it works on the model that was just built.
            EvaluationItemBaseTemplateMapper.MapToModel(model, entity);

            return model;
        }

        public static SensorgramEntity MapToEntity(SensorgramTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // This mirrors MapToModel. A new ChartTabEntity wrapper is rebuilt from the two flat
            // model properties, and the model's grouping mode is converted into the DAL enum type
            // SensorgramCurveGroupingModeDal.
            var entity = new SensorgramEntity
            {
                ChartTabEntity = new ChartTabEntity
                {
                    CurveSubtractionEntity = CurveSubtractionTemplateMapper.MapToEntity(model.CurveSubtractionModel),
                    SensorgramChartEntity = SensorgramChartTemplateMapper.MapToEntity(model.SensorgramChartModel)
                },
                CurveFilterEntity = CurveFilterTemplateMapper.MapToEntity(model.CurveFilterModel),
                GroupingEntity = GroupingTemplateMapper.MapToEntity(model.GroupingModel),
                GroupingMode = EnumConverter.MapByName<SensorgramCurveGroupingModeDal>(model.GroupingMode),
                GuiState = SensorgramGuiStateTemplateMapper.MapToEntity(model.GuiState),
                ThumbnailSettings = ThumbnailSettingsTemplateMapper.MapToEntity(model.ThumbnailSettings),
                VariableAndResponseInjections = VariableAndResponseInjectionsTemplateMapper.MapToEntity(model.VariableAndResponseInjections),
                Columns = ColumnsTemplateMapper.MapToEntity(model.ColumnsModel, new SensorgramCurveSourceTemplateMapper())
            };

            // The arguments are in the opposite order from MapToModel. The entity being built
            // comes first and the source model second.
            EvaluationItemBaseTemplateMapper.MapToEntity(entity, model);

            return entity;
        }
    }
}
