namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template
{
    using System.Collections.Generic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template;
    using Solrato.Platform20.Evaluation.ReportDataExport.Template;
    using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template;
    using Solrato.Platform20.Evaluation.VariableEditor.Models.Template;
    using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;

    using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

    /// <summary>
    /// Provides a container for the models that contain various data items
    /// and settings for evaluation workspaces.
    /// </summary>
    public class EvaluationTemplateModel
    {
        /// <summary>
        /// Gets or sets the solvent correction template model.
        /// </summary>
        public SolventCorrectionTemplateModel SolventCorrectionModel { get; set; }

        /// <summary>
        /// Gets or sets the marker definitions template model.
        /// </summary>
        public MarkerEvaluationTemplateModel MarkerModel { get; set; }

        /// <summary>
        /// Gets or sets the variable editor template model.
        /// </summary>
        public VariableEditorTemplateModel VariableEditorModel { get; set; }

        /// <summary>
        /// Gets or sets a list of evaluation items included in
        /// this workspace.
        /// </summary>
        public IEnumerable<EvaluationItemBaseTemplateModel> EvaluationItems { get; set; }

        /// <summary>
        /// Gets or sets the export model for the ExportTool.
        /// </summary>
        public EvaluationExportTemplateModel ExportModel { get; set; }

        /// <summary>
        /// Gets or sets the export model for the PowerPoint tool.
        /// </summary>
        public ReportToolTemplateModel PowerPointExportModel { get; set; }

        /// <summary>
        /// Gets or sets the export model for the Pdf tool.
        /// </summary>
        public ReportToolTemplateModel PortableDocumentFormatExportModel { get; set; }
    }
}
