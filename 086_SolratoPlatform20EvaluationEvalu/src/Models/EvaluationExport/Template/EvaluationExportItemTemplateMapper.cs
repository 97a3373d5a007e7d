/*
 * Converts between persisted export-item entities and their template models in both directions. It
 * tests the runtime type of the argument and hands it to the matching per-kind mapper. MapToModel
 * and MapToEntity check the same nine kinds in the same order. Each branch returns as soon as one
 * cast succeeds, and an argument of no listed kind ends in an ArgumentException rather than a null
 * result. A new export item kind needs a branch in both methods, or it is rejected.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using CommonEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity;
using CommonEntityPlot = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    /// <summary>
    /// The class holds no state of its own, so its two methods can be called in any order and from
    /// any caller.
    /// </summary>
    public static class EvaluationExportItemTemplateMapper
    {
        /// <summary>
        /// Returns whatever the per-kind mapper builds for the entity's runtime type. The declared
        /// return type is the common base, so callers downcast when they need kind-specific
        /// settings.
        /// </summary>
        public static EvaluationExportBaseTemplateModel MapToModel(EvaluationExportBaseEntity entity)
        {
            // A null entity is rejected up front. Without this check every 'as' cast below would
            // yield null, and the call would fall through to the misleading "Entity not
            // supported." error instead.
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }
            // Because 'as' also succeeds for subclasses, the first matching branch wins. An entity
            // type derived from one tested earlier would be routed to that earlier mapper, so the
            // order of these checks matters if the hierarchy grows.
            var auditTrailEntity = entity as CommonEntity;
            if (auditTrailEntity != null)
            {
                return EvaluationExportAuditTrailTemplateMapper.MapToModel(auditTrailEntity);
            }
            var propertiesEntity = entity as EvaluationExportPropertiesEntity;
            if (propertiesEntity != null)
            {
                return EvaluationExportPropertiesTemplateMapper.MapToModel(propertiesEntity);
            }
            var reportPointTableEntity = entity as EvaluationExportReportPointTableEntity;
            if (reportPointTableEntity != null)
            {
                return EvaluationExportReportPointTableTemplateMapper.MapToModel(reportPointTableEntity);
            }
            var solventCorrectionEntity = entity as EvaluationExportSolventCorrectionEntity;
            if (solventCorrectionEntity != null)
            {
                return EvaluationExportSolventCorrectionTemplateMapper.MapToModel(solventCorrectionEntity);
            }
            var sensorgramEntity = entity as EvaluationExportSensorgramEntity;
            if (sensorgramEntity != null)
            {
                return EvaluationExportSensorgramTemplateMapper.MapToModel(sensorgramEntity);
            }
            var plotEntity = entity as CommonEntityPlot;
            if (plotEntity != null)
            {
                return EvaluationExportPlotTemplateMapper.MapToModel(plotEntity);
            }
            var kineticsAffinityEntity = entity as EvaluationExportKineticsAffinityEntity;
            if (kineticsAffinityEntity != null)
            {
                return EvaluationExportKineticsAffinityTemplateMapper.MapToModel(kineticsAffinityEntity);
            }
            var concentrationEntity = entity as EvaluationExportConcentrationEntity;
            if (concentrationEntity != null)
            {
                return EvaluationExportConcentrationTemplateMapper.MapToModel(concentrationEntity);
            }
            var epitopeBinningEntity = entity as EvaluationExportEpitopeBinningEntity;
            if (epitopeBinningEntity != null)
            {
                return EvaluationExportEpitopeBinningTemplateMapper.MapToModel(epitopeBinningEntity);
            }
            // Reached only when the entity's runtime type matches none of the nine casts above,
            // for example a kind that has no branch here.
            throw new ArgumentException("Entity not supported.", "entity");
        }

        /// <summary>
        /// Inverse dispatch: the template model's runtime type selects the per-kind mapper that
        /// produces the entity.
        /// </summary>
        public static EvaluationExportBaseEntity MapToEntity(EvaluationExportBaseTemplateModel model)
        {
            if (model == null)
            {
                // Null is rejected for the same reason as in MapToModel: the casts alone would
                // turn it into the "Model not supported." error.
                throw new ArgumentNullException("model");
            }
            // The model types are tested in the same order as the entity types in MapToModel, with
            // the same first-match rule for subclasses.
            var auditTrailModel = model as EvaluationExportAuditTrailTemplateModel;
            if (auditTrailModel != null)
            {
                return EvaluationExportAuditTrailTemplateMapper.MapToEntity(auditTrailModel);
            }
            var propertiesModel = model as EvaluationExportPropertiesTemplateModel;
            if (propertiesModel != null)
            {
                return EvaluationExportPropertiesTemplateMapper.MapToEntity(propertiesModel);
            }
            var reportPointTableModel = model as EvaluationExportReportPointTableTemplateModel;
            if (reportPointTableModel != null)
            {
                return EvaluationExportReportPointTableTemplateMapper.MapToEntity(reportPointTableModel);
            }
            var solventCorrectionModel = model as EvaluationExportSolventCorrectionTemplateModel;
            if (solventCorrectionModel != null)
            {
                return EvaluationExportSolventCorrectionTemplateMapper.MapToEntity(solventCorrectionModel);
            }
            var sensorgramModel = model as EvaluationExportSensorgramTemplateModel;
            if (sensorgramModel != null)
            {
                return EvaluationExportSensorgramTemplateMapper.MapToEntity(sensorgramModel);
            }
            var plotModel = model as EvaluationExportPlotTemplateModel;
            if (plotModel != null)
            {
                return EvaluationExportPlotTemplateMapper.MapToEntity(plotModel);
            }
            var kineticsAffinityModel = model as EvaluationExportKineticsAffinityTemplateModel;
            if (kineticsAffinityModel != null)
            {
                return EvaluationExportKineticsAffinityTemplateMapper.MapToEntity(kineticsAffinityModel);
            }
            var concentrationModel = model as EvaluationExportConcentrationTemplateModel;
            if (concentrationModel != null)
            {
                return EvaluationExportConcentrationTemplateMapper.MapToEntity(concentrationModel);
            }
            var epitopeBinningModel = model as EvaluationExportEpitopeBinningTemplateModel;
            if (epitopeBinningModel != null)
            {
                return EvaluationExportEpitopeBinningTemplateMapper.MapToEntity(epitopeBinningModel);
            }
            // Any template model kind without a branch here ends in this exception, so an
            // unsupported model is never silently turned into a null entity.
            throw new ArgumentException("Model not supported.", "model");
        }
    }
}
