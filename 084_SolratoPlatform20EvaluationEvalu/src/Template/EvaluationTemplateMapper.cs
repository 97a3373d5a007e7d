/*
 * Converts between the stored EvaluationEntity and EvaluationTemplateModel section by section,
 * with a dedicated mapper for each section. The two methods mirror each other over the same seven
 * sections: markers, variable editor, solvent correction, evaluation items, export, PowerPoint and
 * PDF.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template;
using Solrato.Platform20.Evaluation.ReportDataExport.Template;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;
using Solrato.Platform20.Evaluation.VariableEditor.Models.Template;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template
{
    public static class EvaluationTemplateMapper
    {
        /// <summary>
        /// A null entity throws, while null sections inside it are passed to the section mappers
        /// unchanged. Children are mapped in order and copied into a list with ToList, so
        /// EvaluationItems is a finished list and not a query that runs again on each enumeration.
        /// Both report tool models go through the same ReportToolTemplateMapper.
        /// </summary>
        public static EvaluationTemplateModel MapToModel(EvaluationEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            return new EvaluationTemplateModel
            {
                MarkerModel = MarkerEvaluationTemplateMapper.MapToModel(entity.MarkerDefinitions),
                VariableEditorModel = VariableEditorTemplateMapper.MapToModel(entity.VariableEditEntity),
                SolventCorrectionModel = SolventCorrectionTemplateMapper.MapToModel(entity.SolventCorrectionEntity),
                EvaluationItems = entity.Children.Select(EvaluationItemTemplateMapper.MapToModel).ToList(),
                ExportModel = EvaluationExportTemplateMapper.MapToModel(entity.EvaluationExport),
                PowerPointExportModel = ReportToolTemplateMapper.MapToModel(entity.PowerPointExport),
                PortableDocumentFormatExportModel = ReportToolTemplateMapper.MapToModel(entity.PortableDocumentFormatExport)
            };
        }

        /// <summary>
        /// The reverse of MapToModel, with the same null rule. EvaluationItems is enumerated once
        /// here and the result is stored as a list in Children.
        /// </summary>
        public static EvaluationEntity MapToEntity(EvaluationTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return new EvaluationEntity
            {
                MarkerDefinitions = MarkerEvaluationTemplateMapper.MapToEntity(model.MarkerModel),
                VariableEditEntity = VariableEditorTemplateMapper.MapToEntity(model.VariableEditorModel),
                SolventCorrectionEntity = SolventCorrectionTemplateMapper.MapToEntity(model.SolventCorrectionModel),
                Children = model.EvaluationItems.Select(EvaluationItemTemplateMapper.MapToEntity).ToList(),
                EvaluationExport = EvaluationExportTemplateMapper.MapToEntity(model.ExportModel),
                PowerPointExport = ReportToolTemplateMapper.MapToEntity(model.PowerPointExportModel),
                PortableDocumentFormatExport = ReportToolTemplateMapper.MapToEntity(model.PortableDocumentFormatExportModel)
            };
        }
    }
}
