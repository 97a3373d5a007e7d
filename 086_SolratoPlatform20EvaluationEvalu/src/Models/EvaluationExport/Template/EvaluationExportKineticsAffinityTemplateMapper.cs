/*
 * Defines the kinetics/affinity export template model and maps it to and from its persisted
 * entity. Each direction builds the target object with the three kind-specific values and converts
 * Purpose between the business enum and its DAL enum. It then lets the evaluation-item base mapper
 * fill in the shared fields on that same object.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public class EvaluationExportKineticsAffinityTemplateModel : EvaluationExportEvaluationItemBaseTemplateModel
    {
        public bool IncludeOnOffRateMap { get; set; }

        /// <summary>
        /// Business-side purpose value, converted to and from KineticsAffinityPurposeDal by the
        /// mapper below.
        /// </summary>
        public KineticsAffinityPurpose Purpose { get; set; }

        public bool IncludeRejectedSeries { get; set; }
    }

    public static class EvaluationExportKineticsAffinityTemplateMapper
    {
        public static EvaluationExportKineticsAffinityTemplateModel MapToModel(EvaluationExportKineticsAffinityEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            // The model is created here because the base mapper below is handed this instance to
            // fill, so it must exist before the shared fields are copied.
            var model = new EvaluationExportKineticsAffinityTemplateModel
            {
                IncludeOnOffRateMap = entity.IncludeOnOffRateMap,
                Purpose = entity.Purpose.MapByNameFast<KineticsAffinityPurpose>(),
                IncludeRejectedSeries = entity.IncludeRejectedSeries,
            };

            EvaluationExportEvaluationItemBaseTemplateMapper.MapToModel(model, entity);

            return model;
        }

        public static EvaluationExportKineticsAffinityEntity MapToEntity(EvaluationExportKineticsAffinityTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // Purpose is converted the other way, from the business enum to
            // KineticsAffinityPurposeDal; the two booleans are copied unchanged.
            var entity = new EvaluationExportKineticsAffinityEntity
            {
                IncludeOnOffRateMap = model.IncludeOnOffRateMap,
                Purpose = model.Purpose.MapByNameFast<KineticsAffinityPurposeDal>(),
                IncludeRejectedSeries = model.IncludeRejectedSeries,
            };

            // Argument order is entity first, then model, which is the reverse of the MapToModel
            // call above.
            EvaluationExportEvaluationItemBaseTemplateMapper.MapToEntity(entity, model);

            return entity;
        }
    }
}
