/*
 * Converts a full concentration evaluation between its DAL entity and its template model, with the
 * two directions mirroring each other field for field. Composite parts go to their own mappers.
 * Enums are converted through EnumConverter. The three charts go through
 * ConcentrationChartTemplateMapper, and the columns go through a
 * ConcentrationCurveSourceTemplateMapper. The inherited item fields are filled last by
 * EvaluationItemBaseTemplateMapper. A null argument throws ArgumentNullException.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using ConcentrationEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration.ConcentrationEntity;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Template
{
    public static class ConcentrationTemplateMapper
    {
        public static ConcentrationTemplateModel MapToModel(ConcentrationEntity entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));

            // The object initializer covers the filter, injections, grouping and grouping mode;
            // the remaining members are assigned one by one below.
            var result = new ConcentrationTemplateModel
            {
                CurveFilter = CurveFilterTemplateMapper.MapToModel(entity.CurveFilterEntity),
                VariableAndResponseInjections = VariableAndResponseInjectionsTemplateMapper.MapToModel(entity.VariableAndResponseInjections),
                Grouping = GroupingTemplateMapper.MapToModel(entity.GroupingEntity),
                GroupingMode = EnumConverter.MapByNameFast<ConcentrationGroupingMode>(entity.GroupingMode),
            };

            // The entity's report point is wrapped in a new key; a missing report point stays null
            // instead of producing an empty key.
            result.SelectedReportPoint = entity.SelectedReportPoint != null ? new ReportPointDataModelKey(entity.SelectedReportPoint) : null;
            result.CalibrationExpressionType = EnumConverter.MapByNameFast<CalibrationExpressionType>(entity.CalibrationExpressionType);
            result.MeasuredValueType = EnumConverter.MapByNameFast<MeasuredValueType>(entity.MeasuredValueType);
            result.CalibrationCurveType = EnumConverter.MapByNameFast<CalibrationCurveType>(entity.CalibrationCurveType);
            result.ThumbnailSettings = ThumbnailSettingsTemplateMapper.MapToModel(entity.ThumbnailSettings);
            result.SensorgramChart = SensorgramChartTemplateMapper.MapToModel(entity.SensorgramChart);
            result.GuiState = ConcentrationGuiStateTemplateMapper.MapToModel(entity.GuiState);
            // ConcentrationChartTemplateMapper throws on a null chart entity, so all three chart
            // settings must be present on the entity.
            result.CalibrationChartSettings = ConcentrationChartTemplateMapper.MapToModel(entity.CalibrationChartSettings);
            result.ControlSampleChartSettings = ConcentrationChartTemplateMapper.MapToModel(entity.ControlSampleChartSettings);
            result.SampleChartSettings = ConcentrationChartTemplateMapper.MapToModel(entity.SampleChartSettings);

            var sourceMapper = new ConcentrationCurveSourceTemplateMapper();
            // The concentration source mapper is passed so that concentration column sources in
            // the table columns become ConcentrationColumnSourceTemplateModel instead of reaching
            // only the base mapper.
            result.Columns = ColumnsTemplateMapper.MapToModel(entity.Columns, sourceMapper);

            // Runs on the already built result to fill the members inherited from
            // EvaluationItemBaseTemplateModel.
            EvaluationItemBaseTemplateMapper.MapToModel(result, entity);

            return result;
        }

        public static ConcentrationEntity MapToEntity(ConcentrationTemplateModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            // Mirrors MapToModel member by member, so a field added to one direction must also be
            // added to the other.
            var result = new ConcentrationEntity
            {
                CurveFilterEntity = CurveFilterTemplateMapper.MapToEntity(model.CurveFilter),
                VariableAndResponseInjections = VariableAndResponseInjectionsTemplateMapper.MapToEntity(model.VariableAndResponseInjections),
                GroupingEntity = GroupingTemplateMapper.MapToEntity(model.Grouping),
                GroupingMode = EnumConverter.MapByNameFast<ConcentrationGroupingModeDal>(model.GroupingMode),
            };

            // The key's Entity is stored; a null key leaves the report point null through the
            // null-conditional.
            result.SelectedReportPoint = model.SelectedReportPoint?.Entity;
            result.CalibrationExpressionType = EnumConverter.MapByNameFast<CalibrationExpressionTypeDal>(model.CalibrationExpressionType);
            result.MeasuredValueType = EnumConverter.MapByNameFast<MeasuredValueTypeDal>(model.MeasuredValueType);
            result.CalibrationCurveType = EnumConverter.MapByNameFast<CalibrationCurveTypeDal>(model.CalibrationCurveType);
            result.ThumbnailSettings = ThumbnailSettingsTemplateMapper.MapToEntity(model.ThumbnailSettings);
            result.SensorgramChart = SensorgramChartTemplateMapper.MapToEntity(model.SensorgramChart);
            result.GuiState = ConcentrationGuiStateTemplateMapper.MapToEntity(model.GuiState);
            // As in MapToModel, a null chart template model here throws from
            // ConcentrationChartTemplateMapper.
            result.CalibrationChartSettings = ConcentrationChartTemplateMapper.MapToEntity(model.CalibrationChartSettings);
            result.ControlSampleChartSettings = ConcentrationChartTemplateMapper.MapToEntity(model.ControlSampleChartSettings);
            result.SampleChartSettings = ConcentrationChartTemplateMapper.MapToEntity(model.SampleChartSettings);

            var sourceMapper = new ConcentrationCurveSourceTemplateMapper();
            // The same concentration source mapper turns column template sources back into
            // ConcentrationColumnSourceEntity.
            result.Columns = ColumnsTemplateMapper.MapToEntity(model.Columns, sourceMapper);

            // The base fields are written last, after every concentration-specific member is set.
            EvaluationItemBaseTemplateMapper.MapToEntity(result, model);

            return result;
        }
    }

    /// <summary>
    /// Holds its enum members as business types; they are converted to the DAL types only when
    /// mapped to an entity. Each of the three charts has its own chart template.
    /// </summary>
    public class ConcentrationTemplateModel : EvaluationItemBaseTemplateModel
    {
        public CurveFilterTemplateModel CurveFilter { get; set; }
        public VariableAndResponseInjectionsTemplateModel VariableAndResponseInjections { get; set; }
        public GroupingTemplateModel Grouping { get; set; }
        public ConcentrationGroupingMode GroupingMode { get; set; }
        public ReportPointDataModelKey SelectedReportPoint { get; set; }
        public CalibrationExpressionType CalibrationExpressionType { get; set; }
        public MeasuredValueType MeasuredValueType { get; set; }
        public CalibrationCurveType CalibrationCurveType { get; set; }
        public ThumbnailSettingsTemplateModel ThumbnailSettings { get; set; }
        public SensorgramChartTemplateModel SensorgramChart { get; set; }
        public ColumnsTemplateModel Columns { get; set; }
        public ConcentrationGuiStateTemplateModel GuiState { get; set; }

        public ConcentrationChartTemplateModel CalibrationChartSettings { get; set; }
        public ConcentrationChartTemplateModel ControlSampleChartSettings { get; set; }
        public ConcentrationChartTemplateModel SampleChartSettings { get; set; }
    }
}
