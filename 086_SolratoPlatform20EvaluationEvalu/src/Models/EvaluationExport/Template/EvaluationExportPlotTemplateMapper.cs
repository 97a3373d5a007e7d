/*
 * Defines the plot export template model, which adds only IncludeAdjustments to the
 * evaluation-item base, and converts it to and from the persisted plot entity. Each direction
 * creates the target and copies IncludeAdjustments unchanged. It then passes target and source to
 * the evaluation-item base mapper for the shared fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public class EvaluationExportPlotTemplateModel : EvaluationExportEvaluationItemBaseTemplateModel
    {
        public bool IncludeAdjustments { get; set; }
    }

    public static class EvaluationExportPlotTemplateMapper
    {
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static EvaluationExportPlotTemplateModel MapToModel(EvaluationExportPlotEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            var model = new EvaluationExportPlotTemplateModel
            {
                IncludeAdjustments = entity.IncludeAdjustments,
            };

            // The base mapper takes the target first and the source second; here the model is the
            // target.
            EvaluationExportEvaluationItemBaseTemplateMapper.MapToModel(model, entity);

            return model;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static EvaluationExportPlotEntity MapToEntity(EvaluationExportPlotTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            var entity = new EvaluationExportPlotEntity
            {
                IncludeAdjustments = model.IncludeAdjustments,
            };

            // Same target-first order as in MapToModel: the new entity is filled from the model.
            EvaluationExportEvaluationItemBaseTemplateMapper.MapToEntity(entity, model);

            return entity;
        }
    }
}
