/*
 * Converts kinetics thumbnail settings between entity and template model. Each direction creates a
 * new target and lets the shared thumbnail mapper fill it from the source first. It then adds the
 * thumbnail type, the kinetics display flags and the affinity X log axis settings, which are
 * mapped through their own mapper.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    /// <summary>
    /// The class is not static, but both methods are, so no instance is needed.
    /// </summary>
    internal class KineticsThumbnailSettingsTemplateMapper
    {
        public static KineticsThumbnailSettingsTemplateModel MapToModel(KineticsThumbnailSettingsEntity entity)
        {
            // The shared mapper fills this new model rather than returning one, so the
            // kinetics-specific assignments after it are set on top of what it wrote.
            var model = new KineticsThumbnailSettingsTemplateModel();
            
            ThumbnailSettingsTemplateMapper.MapToModel(entity, model);

            // The thumbnail type enum is converted with MapByName; MapToEntity converts it back to
            // ThumbnailTypeDal.
            model.ThumbnailType = entity.ThumbnailType.MapByName<ThumbnailType>();
            model.IsSteadyStateAffinityLineShown = entity.IsSteadyStateAffinityLineShown;
            model.IsQualityControlSymbolShown = entity.IsQualityControlSymbolShown;
            model.ExtrapolateAffinityCurves = entity.ExtrapolateAffinityCurves;
            model.ShowRmaxExpectedAndExtraCurves = entity.ShowRmaxExpectedAndExtraCurves;
            model.AffinityXLogAxisSettings = ThumbnailLogAxisSettingsTemplateMapper.MapToModel(entity.AffinityXLogAxisSettings);
            
            return model;
        }

        public static KineticsThumbnailSettingsEntity MapToEntity(KineticsThumbnailSettingsTemplateModel model)
        {
            // Neither direction checks its argument, so a null model is handed to the shared
            // mapper before any property is read here.
            var entity = new KineticsThumbnailSettingsEntity();
            
            ThumbnailSettingsTemplateMapper.MapToEntity(model, entity);

            entity.ThumbnailType = model.ThumbnailType.MapByName<ThumbnailTypeDal>();
            entity.IsSteadyStateAffinityLineShown = model.IsSteadyStateAffinityLineShown;
            entity.IsQualityControlSymbolShown = model.IsQualityControlSymbolShown;
            entity.ExtrapolateAffinityCurves = model.ExtrapolateAffinityCurves;
            entity.ShowRmaxExpectedAndExtraCurves = model.ShowRmaxExpectedAndExtraCurves;
            entity.AffinityXLogAxisSettings = ThumbnailLogAxisSettingsTemplateMapper.MapToEntity(model.AffinityXLogAxisSettings);
            
            return entity;
        }
    }
}
