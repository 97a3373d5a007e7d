/*
 * Converts between a stored evaluation entity and its template model, in both directions, by
 * handing each part (markers, variable editor, solvent correction, child items, spreadsheet export
 * and the two report-tool exports) to that part's own mapper. MapToModel and MapToEntity mirror
 * each other, covering the same seven parts with the same mappers. Neither method keeps any state
 * between calls.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template
{
    using System;
    using System.Linq;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template;
    using Solrato.Platform20.Evaluation.ReportDataExport.Template;
    using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template;
    using Solrato.Platform20.Evaluation.VariableEditor.Models.Template;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
    using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;

    /// <summary>
    /// File to convert Evaluation models into template model entity and vice versa.
    /// </summary>
    public static class EvaluationTemplateMapper
    {
        /// <summary>
        /// Map an Evaluation into the template model
        /// </summary>
        /// <param name="entity">The entity instance to be mapped to the model equivalent</param>
        /// <returns> Template model equivalent of the passed in entity </returns>
        public static EvaluationTemplateModel MapToModel(EvaluationEntity entity)
        {
            // Only the entity itself is checked; its parts go to the sub-mappers unchecked, and a
            // null Children collection makes Select throw.
            if (null == entity)
            {
                throw new ArgumentNullException("entity");
            }

            // ToList turns each child into a model right away, so the model holds a finished list
            // rather than a lazy query over the entity's children.
            var model = new EvaluationTemplateModel
            {
                MarkerModel = MarkerEvaluationTemplateMapper.MapToModel(entity.MarkerDefinitions),
                VariableEditorModel = VariableEditorTemplateMapper.MapToModel(entity.VariableEditEntity),
                SolventCorrectionModel = SolventCorrectionTemplateMapper.MapToModel(entity.SolventCorrectionEntity),
                EvaluationItems = entity.Children.Select(EvaluationItemTemplateMapper.MapToModel).ToList(),
                ExportModel = EvaluationExportTemplateMapper.MapToModel(entity.EvaluationExport),
                PowerPointExportModel = ReportToolTemplateMapper.MapToModel(entity.PowerPointExport),
                PortableDocumentFormatExportModel = ReportToolTemplateMapper.MapToModel(entity.PortableDocumentFormatExport)
            };

            return model;
        }

        /// <summary>
        /// Map templates models to entity
        /// </summary>
        /// <param name="model"> The template model </param>
        /// <returns> Entity representation </returns>
        public static EvaluationEntity MapToEntity(EvaluationTemplateModel model)
        {
            if (null == model)
            {
                throw new ArgumentNullException("model");
            }

            var entity = new EvaluationEntity
            {
                MarkerDefinitions = MarkerEvaluationTemplateMapper.MapToEntity(model.MarkerModel),
                VariableEditEntity = VariableEditorTemplateMapper.MapToEntity(model.VariableEditorModel),
                SolventCorrectionEntity = SolventCorrectionTemplateMapper.MapToEntity(model.SolventCorrectionModel),
            };

            // EvaluationItems must not be null, or Select throws ArgumentNullException; ToList
            // again maps every item at once.
            entity.Children = model.EvaluationItems.Select(EvaluationItemTemplateMapper.MapToEntity).ToList();

            entity.EvaluationExport = EvaluationExportTemplateMapper.MapToEntity(model.ExportModel);
            // PowerPoint and PDF settings share one mapper and are told apart only by the property
            // each result is stored in.
            entity.PowerPointExport = ReportToolTemplateMapper.MapToEntity(model.PowerPointExportModel);
            entity.PortableDocumentFormatExport = ReportToolTemplateMapper.MapToEntity(model.PortableDocumentFormatExportModel);

            return entity;
        }
    }
}
