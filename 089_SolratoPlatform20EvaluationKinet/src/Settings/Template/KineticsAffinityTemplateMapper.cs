/*
 * Converts a kinetics and affinity template between its stored entity and the template model. Each
 * direction builds a new root object and fills each nested setting through its matching
 * sub-mapper. The three enums (purpose, grouping mode and visible acceptance state) are converted
 * with MapByName to the opposite enum type. The affinity range flags and the control adjustment
 * are flattened or re-nested, and the series list is carried across. The base item mapper runs
 * last, after all kinetics-specific properties are set.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    public static class KineticsAffinityTemplateMapper
    {
        public static KineticsAffinityTemplateModel MapToModel(KineticsEntity entity)
        {
            // Only the root argument is checked. A null nested entity, such as
            // ReportPointAdjustmentEntity or AffinityRangeSettingsEntity, throws
            // NullReferenceException when its member is read in the initializer below.
            if (entity == null)
                throw new ArgumentNullException("entity");

            // From the report point adjustment entity, only its control adjustment is read. The
            // four flags of the affinity range settings entity become top-level model properties,
            // and the result table mapper is reached through its ResultTable.Template namespace.
            var model = new KineticsAffinityTemplateModel
            {
                AdjustmentForControl = AdjustmentForControlTemplateMapper.MapToModel(entity.ReportPointAdjustmentEntity.AdjustmentForControlEntity),
                AffinityChartSettings = ChartSettingsTemplateMapper.MapToModel(entity.AffinityChartSettings),
                BlanksChartSettings = ChartSettingsTemplateMapper.MapToModel(entity.BlanksChartSettings),
                CurveFilter = CurveFilterTemplateMapper.MapToModel(entity.CurveFilter),
                DefaultPurpose = entity.DefaultPurpose.MapByName<KineticsAffinityPurpose>(),
                Grouping = GroupingTemplateMapper.MapToModel(entity.Grouping),
                GroupingMode = entity.GroupingMode.MapByName<KineticGroupingMode>(),
                GuiState = KineticsGuiStateTemplateMapper.MapToModel(entity.GuiState),
                IsAffinityRangeVisible = entity.AffinityRangeSettingsEntity.IsAffinityRangeVisible,
                IsSteadyStateAffinityLineShown = entity.AffinityRangeSettingsEntity.IsSteadyStateAffinityLineShown,
                ExtrapolateAffinityCurves = entity.AffinityRangeSettingsEntity.ExtrapolateAffinityCurves,
                ShowRmaxExpectedAndExtraCurves = entity.AffinityRangeSettingsEntity.ShowRmaxExpectedAndExtraCurves,

                ResidualsChartSettings = ChartSettingsTemplateMapper.MapToModel(entity.ResidualsChartSettings),
                ReferenceChartSettings = ChartSettingsTemplateMapper.MapToModel(entity.ReferenceChartSettings),
                ResultTable = ResultTable.Template.ResultTableTemplateMapper.MapToModel(entity.ResultTable),
                SamplesChartSettings = ChartSettingsTemplateMapper.MapToModel(entity.SamplesChartSettings),
                ShowRejected = entity.ShowRejected,
                VisibleAcceptanceState = entity.VisibleAcceptanceState.MapByName<VisibleAcceptanceState>(),
                ThumbnailSettings = KineticsThumbnailSettingsTemplateMapper.MapToModel(entity.ThumbnailSettings),
                VariableAndResponseInjections = VariableAndResponseInjectionsTemplateMapper.MapToModel(entity.VariableAndResponseInjections),
                OnOffRate = OnOffRateTemplateMapper.MapToModel(entity.OnOffRateEntity),
                SamplesChartCaption = ChartCaptionTemplateMapper.MapToModel(entity.SamplesChartCaption),
                AffinityChartCaption = ChartCaptionTemplateMapper.MapToModel(entity.AffinityChartCaption),
                BlanksChartCaption = ChartCaptionTemplateMapper.MapToModel(entity.BlanksChartCaption),
                ResidualsChartCaption = ChartCaptionTemplateMapper.MapToModel(entity.ResidualsChartCaption),
                ReferenceChartCaption = ChartCaptionTemplateMapper.MapToModel(entity.ReferenceChartCaption),
                MachineLearningSettings = MachineLearningSettingsTemplateMapper.MapToModel(entity.MachineLearningSettingsEntity)
            };

            // The series are appended to the list the new model already exposes, so SeriesList
            // must be non-null after construction. Each entity series becomes one template series,
            // in the same order.
            model.SeriesList.AddRange(entity.SeriesList.Select(SeriesTemplateMapper.MapToModel));

            // The base item mapper fills this same model instance after the kinetics-specific
            // properties are assigned.
            EvaluationItemBaseTemplateMapper.MapToModel(model, entity);
            return model;
        }

        /// <summary>
        /// Mirrors MapToModel: it builds a new entity from the model's settings through the same
        /// sub-mappers in the entity direction.
        /// </summary>
        public static KineticsEntity MapToEntity(KineticsAffinityTemplateModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            // A new report point adjustment entity is created that holds only the control
            // adjustment. A new affinity range entity collects the four flags the model keeps at
            // top level, and the series become a new list of mapped entities.
            var entity = new KineticsEntity
            {
                ReportPointAdjustmentEntity = new Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity()
                {
                    AdjustmentForControlEntity = AdjustmentForControlTemplateMapper.MapToEntity(model.AdjustmentForControl)
                },
                AffinityChartSettings = ChartSettingsTemplateMapper.MapToEntity(model.AffinityChartSettings),
                BlanksChartSettings = ChartSettingsTemplateMapper.MapToEntity(model.BlanksChartSettings),
                CurveFilter = CurveFilterTemplateMapper.MapToEntity(model.CurveFilter),
                DefaultPurpose = model.DefaultPurpose.MapByName<KineticsAffinityPurposeDal>(),
                Grouping = GroupingTemplateMapper.MapToEntity(model.Grouping),
                GroupingMode = model.GroupingMode.MapByName<KineticGroupingModeDal>(),
                GuiState = KineticsGuiStateTemplateMapper.MapToEntity(model.GuiState),
                AffinityRangeSettingsEntity = new AffinityRangeAllSeriesSettingsEntity
                {
                    IsAffinityRangeVisible = model.IsAffinityRangeVisible,
                    IsSteadyStateAffinityLineShown = model.IsSteadyStateAffinityLineShown,
                    ShowRmaxExpectedAndExtraCurves = model.ShowRmaxExpectedAndExtraCurves,
                    ExtrapolateAffinityCurves = model.ExtrapolateAffinityCurves
                },
                ResidualsChartSettings = ChartSettingsTemplateMapper.MapToEntity(model.ResidualsChartSettings),
                ReferenceChartSettings = ChartSettingsTemplateMapper.MapToEntity(model.ReferenceChartSettings),
                ResultTable = ResultTable.Template.ResultTableTemplateMapper.MapToEntity(model.ResultTable),
                SamplesChartSettings = ChartSettingsTemplateMapper.MapToEntity(model.SamplesChartSettings),
                SeriesList = model.SeriesList.Select(SeriesTemplateMapper.MapToEntity).ToList(),
                ShowRejected = model.ShowRejected,
                VisibleAcceptanceState = model.VisibleAcceptanceState.MapByName<VisibleAcceptanceStateDal>(),
                ThumbnailSettings = KineticsThumbnailSettingsTemplateMapper.MapToEntity(model.ThumbnailSettings),
                VariableAndResponseInjections = VariableAndResponseInjectionsTemplateMapper.MapToEntity(model.VariableAndResponseInjections),
                OnOffRateEntity = OnOffRateTemplateMapper.MapToEntity(model.OnOffRate),
                SamplesChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.SamplesChartCaption),
                AffinityChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.AffinityChartCaption),
                BlanksChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.BlanksChartCaption),
                ResidualsChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.ResidualsChartCaption),
                ReferenceChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.ReferenceChartCaption),
                MachineLearningSettingsEntity = MachineLearningSettingsTemplateMapper.MapToEntity(model.MachineLearningSettings)
            };

            // The base item mapper runs on the finished entity last, matching the order in
            // MapToModel.
            EvaluationItemBaseTemplateMapper.MapToEntity(entity, model);

            return entity;
        }
    }
}
