/*
 * Converts between the persisted export entity and the template model in both directions. Each
 * export item is mapped through EvaluationExportItemTemplateMapper, and item order is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    public static class EvaluationExportTemplateMapper
    {
        public static EvaluationExportTemplateModel MapToModel(EvaluationExportEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            var templateModel = new EvaluationExportTemplateModel();
            // AddRange fills the list that the model's constructor created, since ExportItems has
            // no public setter. An empty entity list yields an empty template.
            templateModel.ExportItems.AddRange(
                entity.ExportItems.Select(EvaluationExportItemTemplateMapper.MapToModel));
            return templateModel;
        }

        public static EvaluationExportEntity MapToEntity(EvaluationExportTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // ToList copies the mapped items into a new list, so the entity does not share the
            // model's list.
            return new EvaluationExportEntity
            {
                ExportItems = model.ExportItems.Select(EvaluationExportItemTemplateMapper.MapToEntity).ToList()
            };
        }
    }
}
