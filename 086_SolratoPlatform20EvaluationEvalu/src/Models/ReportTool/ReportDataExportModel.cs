/*
 * Runs one report export. It matches the stored report settings to the evaluation, exposes them
 * for editing, saves a preview of them back to the data model, and writes the report through an
 * exporter chosen by report type. The constructor must update the settings before it wraps them,
 * because Settings reads and writes the same entity that is assigned back to the data model. The
 * limit checks pass the current Settings to LargePresentationChecker.
 */
using System.IO;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PresentationExport;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    public class ReportDataExportModel
    {
        private readonly string _authorName;
        private readonly ReportToolDataModel _reportToolDataModel;
        private readonly bool _isPublishedProcedure;
        private readonly ReportToolReportType _reportType;
        private readonly ReportEvaluation _reportEvaluation;
        private readonly IDocumentExporterFactory _documentExporter;
        public ReportToolSettingsModel Settings { get; }

        internal ReportDataExportModel(string authorName, ReportToolDataModel reportToolDataModel,
            bool isPublishedProcedure, ReportToolReportType reportType, ReportEvaluation reportEvaluation,
            IDocumentExporterFactory documentExporter)
        {
            _authorName = authorName;
            _reportToolDataModel = reportToolDataModel;
            _isPublishedProcedure = isPublishedProcedure;
            _reportType = reportType;
            _reportEvaluation = reportEvaluation;
            _documentExporter = documentExporter;
            // Replaces the data model's settings with a version matched to this evaluation before
            // Settings is built on that entity; ApplyReportToolSettingsAsMethod is passed through
            // to the factory.
            _reportToolDataModel.ReportToolSettings = new ExportSettingsFactory(_reportEvaluation).UpdateToMatchEvaluation(_reportToolDataModel.ReportToolSettings, _reportToolDataModel.ApplyReportToolSettingsAsMethod);
            Settings = new ReportToolSettingsModel(_reportToolDataModel.ReportToolSettings, _reportEvaluation);
        }

        public void CommitExportSettings()
        {
            // The preview is built from the live Settings, so call this once edits are finished;
            // it records a key/value summary of the current choices.
            var preview = ReportToolMethodPreviewBuilder.CreatePreview(Settings);
            _reportToolDataModel.CommitReportToolSettingEdits(preview);
        }

        public void ExportReportTo(Stream output, IReportToolImageCreator imageCreator)
        {
            // A new formatter is requested on each export, and the image creator goes into
            // ReportExportModel so the formatter can request images while it writes.
            var formatter = _documentExporter.Create(_reportType);
            formatter.ExportTo(output, new ReportExportModel(_authorName, _reportEvaluation, Settings, _isPublishedProcedure, imageCreator));
        }

        public bool IsLargeDataLimitExceeded()
        {
            var checker = new LargePresentationChecker();
            return checker.IsLargeDataLimitExceeded(_reportEvaluation, Settings);
        }

        public bool Is250SeriesLimitExceeded()
        {
            if (_reportType != ReportToolReportType.PortableDocumentFormat)
            {
                return false; // 250 limit only applies for PDF prints
            }
            var checker = new LargePresentationChecker();
            return checker.Is250SeriesLimitExceeded(_reportEvaluation, Settings);
        }
    }
}
