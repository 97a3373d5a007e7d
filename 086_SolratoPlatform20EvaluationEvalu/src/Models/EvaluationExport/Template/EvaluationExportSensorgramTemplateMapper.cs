/*
 * Defines the sensorgram export template model, an empty subclass of the evaluation-item base
 * template model, and converts it to and from the persisted sensorgram entity. Each direction
 * creates an empty target and has the evaluation-item base mapper fill it from the source. Every
 * field this kind carries therefore comes from that shared mapper.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public class EvaluationExportSensorgramTemplateModel : EvaluationExportEvaluationItemBaseTemplateModel
    {
    }

    public static class EvaluationExportSensorgramTemplateMapper
    {
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static EvaluationExportSensorgramTemplateModel MapToModel(EvaluationExportSensorgramEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            var model = new EvaluationExportSensorgramTemplateModel();

            EvaluationExportEvaluationItemBaseTemplateMapper.MapToModel(model, entity);

            return model;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static EvaluationExportSensorgramEntity MapToEntity(EvaluationExportSensorgramTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            var entity = new EvaluationExportSensorgramEntity();

            // The target entity comes first and the model second, the reverse order of the
            // MapToModel call above.
            EvaluationExportEvaluationItemBaseTemplateMapper.MapToEntity(entity, model);

            return entity;
        }
    }
}
