/*
 * Converts a whole epitope binning template between its stored entity and its business model, in
 * both directions. Each direction builds the target in a single object initializer by handing
 * every section to its own mapper, and converts the two enum settings through EnumConverter. The
 * shared base mapper then copies the common item fields into the same object. Both directions list
 * the same sections, so a section added to the model must be mapped on both sides to survive a
 * save and reload.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    public static class EpitopeBinningTemplateMapper
    {
        public static EpitopeBinningTemplateModel MapToModel(EpitopeBinningEntity entity)
        {
            // Only the entity itself is checked here; null sections inside it are left to the
            // section mappers.
            if (entity == null) throw new ArgumentNullException("entity");

            var model = new EpitopeBinningTemplateModel()
            {
                GuiState = EpitopeBinningGuiStateTemplateMapper.MapToModel(entity.GuiState),
                CurveFilter = CurveFilterTemplateMapper.MapToModel(entity.CurveFilterEntity),
                GroupingModel = GroupingTemplateMapper.MapToModel(entity.GroupingEntity),
                GroupingMode = EnumConverter.MapByName<EpitopeBinningCurveGroupingMode>(entity.GroupingMode),
                AssignableInjections = EpitopeBinningAssignableInjectionsTemplateMapper.MapToModel(entity.AssignableInjections),
                EpitopeBinningTemplateSensorgramModel = EpitopeBinningSensorgramTemplateMapper.MapToModel(entity.EpitopeBinningSensorgramEntity),
                EpitopeBinningCurveSubtractionTemplateModel = EpitopeBinningCurveSubtractionTemplateMapper.MapToModel(entity.EpitopeBinningCurveSubtractionEntity),
                Columns = ColumnsTemplateMapper.MapToModel(entity.Columns, new EpitopeBinningCurveSourceTemplateMapper()),
                ThumbnailSettings = ThumbnailSettingsTemplateMapper.MapToModel(entity.ThumbnailSettings),
                BinSettings = EpitopeBinningBinSettingsTemplateMapper.MapToModel(entity.BinSettings),
                HeatMap = EpitopeBinningHeatMapTemplateMapper.MapToModel(entity.HeatMap, new EpitopeBinningCurveSourceTemplateMapper()),
                BinChart = EpitopeBinningBinChartTemplateMapper.MapToModel(entity.BinChart),
                AntibodyNameSetting = EnumConverter.MapByNameFast<AntibodyNameSetting>(entity.AntibodyNameSetting),
            };

            // Base item fields are filled after construction into the same model instance; the
            // argument order is model then entity here, but entity then model in MapToEntity.
            EvaluationItemBaseTemplateMapper.MapToModel(model, entity);
            return model;
        }

        public static EpitopeBinningEntity MapToEntity(EpitopeBinningTemplateModel model)
        {
            // Mirror of MapToModel: the same sections, with DAL enum types on the way out.
            if (model == null) throw new ArgumentNullException("model");

            var entity = new EpitopeBinningEntity
            {
                GuiState = EpitopeBinningGuiStateTemplateMapper.MapToEntity(model.GuiState),
                CurveFilterEntity = CurveFilterTemplateMapper.MapToEntity(model.CurveFilter),
                GroupingEntity = GroupingTemplateMapper.MapToEntity(model.GroupingModel),
                GroupingMode = EnumConverter.MapByName<EpitopeBinningCurveGroupingModeDal>(model.GroupingMode),
                AssignableInjections = EpitopeBinningAssignableInjectionsTemplateMapper.MapToEntity(model.AssignableInjections),
                EpitopeBinningSensorgramEntity = EpitopeBinningSensorgramTemplateMapper.MapToEntity(model.EpitopeBinningTemplateSensorgramModel),
                EpitopeBinningCurveSubtractionEntity = EpitopeBinningCurveSubtractionTemplateMapper.MapToEntity(model.EpitopeBinningCurveSubtractionTemplateModel),
                Columns = ColumnsTemplateMapper.MapToEntity(model.Columns, new EpitopeBinningCurveSourceTemplateMapper()),
                ThumbnailSettings = ThumbnailSettingsTemplateMapper.MapToEntity(model.ThumbnailSettings),
                BinSettings = EpitopeBinningBinSettingsTemplateMapper.MapToEntity(model.BinSettings),
                HeatMap = EpitopeBinningHeatMapTemplateMapper.MapToEntity(model.HeatMap, new EpitopeBinningCurveSourceTemplateMapper()),
                BinChart = EpitopeBinningBinChartTemplateMapper.MapToEntity(model.BinChart),
                AntibodyNameSetting = EnumConverter.MapByNameFast<AntibodyNameSettingDal> (model.AntibodyNameSetting),
            };

            // Runs last, as in MapToModel, so the base mapper writes into an entity that already
            // holds every section.
            EvaluationItemBaseTemplateMapper.MapToEntity(entity, model);
            return entity;
        }
    }
}
