using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template;
using Solrato.Platform20.Evaluation.ReportDataExport.Template;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;
using Solrato.Platform20.Evaluation.VariableEditor.Models.Template;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template
{
    /// <summary>
    /// Represents an evaluation template.
    /// </summary>
    public class EvaluationTemplateModel
    {
        /// <summary>
        /// Solvent correction for the template.
        /// </summary>
        public SolventCorrectionTemplateModel SolventCorrectionModel { get; set; }

        /// <summary>
        /// Marker for the template.
        /// </summary>
        public MarkerEvaluationTemplateModel MarkerModel { get; set; }

        /// <summary>
        /// Variable editor for the template.
        /// </summary>
        public VariableEditorTemplateModel VariableEditorModel { get; set; }

        /// <summary>
        /// Evaluation items for the template.
        /// </summary>
        public IEnumerable<EvaluationItemBaseTemplateModel> EvaluationItems { get; set; }

        /// <summary>
        /// Export data for the template.
        /// </summary>
        public EvaluationExportTemplateModel ExportModel { get; set; }

        /// <summary>
        /// PowerPoint settings.
        /// </summary>
        public ReportToolTemplateModel PowerPointExportModel { get; set; }

        /// <summary>
        /// PortableDocumentFormat settings.
        /// </summary>
        public ReportToolTemplateModel PortableDocumentFormatExportModel { get; set; }
    }
}
