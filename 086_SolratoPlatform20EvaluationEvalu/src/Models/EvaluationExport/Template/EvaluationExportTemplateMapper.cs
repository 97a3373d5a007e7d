/*
 * Converts between the persisted export entity and the export template model, in both directions.
 * Each item is passed to EvaluationExportItemTemplateMapper, and item order is kept. Both methods
 * throw ArgumentNullException for a null argument.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public static class EvaluationExportTemplateMapper
    {
        public static EvaluationExportTemplateModel MapToModel(EvaluationExportEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            EvaluationExportTemplateModel model = new EvaluationExportTemplateModel();
            // Appends to the list the model's constructor created, because ExportItems has a
            // private setter.
            model.ExportItems.AddRange(entity.ExportItems.Select(EvaluationExportItemTemplateMapper.MapToModel));
            return model;
        }

        public static EvaluationExportEntity MapToEntity(EvaluationExportTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // ToList gives the entity its own new list, so later changes to the model's list do
            // not reach it.
            return new EvaluationExportEntity()
            {
                ExportItems = model.ExportItems.Select(EvaluationExportItemTemplateMapper.MapToEntity).ToList()
            };
        }
    }
}
