/*
 * Defines the report point table export template model, an empty subclass of the export base
 * template model, and converts it to and from the persisted report point table entity. Each
 * direction builds an empty target and has the export base mapper copy the shared fields into it.
 * The distinct empty type is what lets the item dispatcher route this kind by its runtime type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public class EvaluationExportReportPointTableTemplateModel : EvaluationExportBaseTemplateModel
    {
    }

    public static class EvaluationExportReportPointTableTemplateMapper
    {
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static EvaluationExportReportPointTableTemplateModel MapToModel(EvaluationExportReportPointTableEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            var model = new EvaluationExportReportPointTableTemplateModel();

            // The base mapper is given the new model as target and the entity as source.
            EvaluationExportBaseTemplateMapper.MapToModel(model, entity);

            return model;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static EvaluationExportReportPointTableEntity MapToEntity(EvaluationExportReportPointTableTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            var entity = new EvaluationExportReportPointTableEntity();

            EvaluationExportBaseTemplateMapper.MapToEntity(entity, model);

            return entity;
        }
    }
}
