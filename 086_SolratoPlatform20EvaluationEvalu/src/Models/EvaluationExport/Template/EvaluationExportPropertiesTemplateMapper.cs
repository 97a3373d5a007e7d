/*
 * Defines the properties export template model, an empty subclass of the export base template
 * model, and maps it to and from the persisted properties entity. With no kind-specific fields,
 * each direction only creates an empty target and lets the export base mapper copy the shared
 * fields from the source. The separate type is what lets the item dispatcher recognise this kind
 * by its runtime type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public class EvaluationExportPropertiesTemplateModel : EvaluationExportBaseTemplateModel
    {
    }

    public static class EvaluationExportPropertiesTemplateMapper
    {
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static EvaluationExportPropertiesTemplateModel MapToModel(EvaluationExportPropertiesEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            var model = new EvaluationExportPropertiesTemplateModel();

            EvaluationExportBaseTemplateMapper.MapToModel(model, entity);

            return model;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static EvaluationExportPropertiesEntity MapToEntity(EvaluationExportPropertiesTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            var entity = new EvaluationExportPropertiesEntity();

            EvaluationExportBaseTemplateMapper.MapToEntity(entity, model);

            return entity;
        }
    }
}
