using System.IO;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    /// <summary>
    /// A model for all information that can be included in the information area on the side of the 
    /// report setup tool.
    /// </summary>
    public class ReportDataExportModel
    {
        private readonly string _authorName;
        private readonly IReportToolDataModelForExportModel _reportToolDataModel;
        private readonly bool _isPublishedProcedure;
        private readonly ReportToolReportType _reportType;
        private readonly ReportEvaluation _reportEvaluation;
        private readonly IDocumentExporterFactory _documentExporter;

        /// <summary>
        /// Viewmodel that looks after a number of objects that are to be excluded or included in the 
        /// reports setup tool.
        /// </summary>
        public ReportToolSettingsModel Settings { get; }

        /// <summary>
        /// Create report data export model.
        /// </summary>
        /// <param name="authorName">The name of the person exporting the report.</param>
        /// <param name="reportToolDataModel">Object keeping track of selections in the settings.</param>
        /// <param name="isPublishedProcedure">If set, data export comes from published process, otherwise from evaluation.</param>
        /// <param name="reportType">The type of report to export.</param>
        /// <param name="reportEvaluation">The source data to include in the report. Pass null if documents are not exported.</param>
        /// <param name="documentExporter">Factory creating the exporter for the report type.</param>
        public ReportDataExportModel(string authorName, IReportToolDataModelForExportModel reportToolDataModel, bool isPublishedProcedure, ReportToolReportType reportType, ReportEvaluation reportEvaluation, IDocumentExporterFactory documentExporter)
        {
            this._authorName = authorName;
            this._reportToolDataModel = reportToolDataModel;
            this._isPublishedProcedure = isPublishedProcedure;
            this._reportType = reportType;
            this._reportEvaluation = reportEvaluation;
            _documentExporter = documentExporter;

            // Stored settings are first brought into line with the current evaluation and written
            // back to the data model, so Settings below is built on the updated copy.
            this._reportToolDataModel.ReportToolSettings = new ExportSettingsFactory(_reportEvaluation).UpdateToMatchEvaluation(this._reportToolDataModel.ReportToolSettings, this._reportToolDataModel.ApplyReportToolSettingsAsMethod);
            Settings = new ReportToolSettingsModel(this._reportToolDataModel.ReportToolSettings, _reportEvaluation);
        }


        /// <summary>
        /// Begin the process of saving selected settings as a document.
        /// </summary>
        public void CommitExportSettings()
        {
            // The preview is built from the current settings model, so any edits in the tool are
            // part of what is committed.
            var preview = ReportToolMethodPreviewBuilder.CreatePreview(Settings);
            this._reportToolDataModel.CommitReportToolSettingEdits(preview);
        }

        /// <summary>
        /// Export a document with settings saved in the setup tool.
        /// </summary>
        /// <param name="imageCreator">Object being able to create images on demand.</param>
        /// <param name="output">Where to place the result of the export</param>
        public void ExportReportTo(Stream output, IReportToolImageCreator imageCreator)
        {
            // A new exporter is created for each export through the factory, for the report type
            // fixed at construction.
            var exporter = _documentExporter.Create(_reportType);
            exporter.ExportTo(output, new ReportExportModel(_authorName, _reportEvaluation, Settings, _isPublishedProcedure, imageCreator));
        }

        /// <summary>
        /// Check of any of the chart limits have been exceeded for the presentation file. Only applicable for presentations.
        /// </summary>
        /// <returns>True if chart size limit is exceeded.</returns>
        public bool IsLargeDataLimitExceeded()
        {
            // Unlike the series check below, this does not check the report type itself, so it
            // also runs for PDF reports.
            return new PresentationExport.LargePresentationChecker().IsLargeDataLimitExceeded(_reportEvaluation, Settings);
        }

        /// <summary>
        /// Check if 250 series limit is exceeded for the presentation file. Only applicable for presentations.
        /// </summary>
        /// <returns>True if series size limit is exceeded.</returns>
        public bool Is250SeriesLimitExceeded()
        {
            // Only presentations have the series limit, so other report types always pass.
            if (_reportType != ReportToolReportType.PowerPoint)
                return false;

            return new PresentationExport.LargePresentationChecker().Is250SeriesLimitExceeded(_reportEvaluation, Settings);
        }        
    }
}
