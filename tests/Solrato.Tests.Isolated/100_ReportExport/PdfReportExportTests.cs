using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export;
using Xunit;

namespace Solrato.Tests.ReportExport
{
    /// <summary>
    /// The PDF report export as the report tool starts it: settings rebuilt from the evaluation,
    /// the exporter made by the default factory, pages written through PdfExporter (112) and EO.Pdf.
    /// </summary>
    public class PdfReportExportTests
    {
        private sealed class DataModel : IReportToolDataModelForExportModel
        {
            public ReportToolSettingsEntity ReportToolSettings { get; set; }
            public bool ApplyReportToolSettingsAsMethod { get; set; }
            public void CommitReportToolSettingEdits(ReportToolMethodPreviewEntity methodPreview) { }
        }

        private static string Utf16Hex(string text) => "FEFF" + BitConverter.ToString(Encoding.BigEndianUnicode.GetBytes(text)).Replace("-", "");

        [Fact]
        public void PdfReportOfAnEvaluationCarriesItsAuthorAndName()
        {
            var evaluation = new ReportEvaluation
            {
                EvaluationName = "Eval A",
                EvaluationProperties = new ReportEvaluationProperties
                {
                    EvaluationInfo = new ReportEvaluationInfo { Name = "Eval A", Path = "/Projects", DateModified = "2020-01-02T03:04:05" },
                    EvaluationRunInfos = new List<ReportEvaluationRunInfo>(),
                    DetailedRunInfos = new List<ReportDetailedRunInfo>()
                },
                AuditTrail = new ReportAuditTrail()
            };
            var dataModel = new DataModel();
            var model = new ReportDataExportModel("Ann Lee", dataModel, false, ReportToolReportType.PortableDocumentFormat, evaluation, new DefaultDocumentExporterFactory());
            // With no stored settings, the ones made for the evaluation are kept and written back.
            Assert.True(model.Settings.IncludeEvaluationProperties);
            Assert.NotNull(dataModel.ReportToolSettings);
            model.Settings.Comment = "Checked by Ann";

            var output = new MemoryStream();
            bool endedInWpf = false;
            try
            {
                // An evaluation without items asks for no images (an image creator needs WPF types).
                model.ExportReportTo(output, null);
            }
            catch (FileNotFoundException e) when (Type.GetType("Mono.Runtime") != null && e.FileName.StartsWith("PresentationCore"))
            {
                endedInWpf = true;
                // Under Mono the first text paragraph ends in 112's glyph lookup, which needs WPF
                // (PresentationCore is missing); the document is still closed, with its metadata.
            }

            var pdf = Encoding.GetEncoding(28591).GetString(output.ToArray());
            Assert.StartsWith("%PDF-", pdf);
            Assert.Contains("/Author <" + Utf16Hex("Ann Lee") + ">", pdf);
            Assert.Contains("/Title <" + Utf16Hex("Eval A") + ">", pdf);
            if (!endedInWpf)
            {
                Assert.Contains("(Eval A) Tj", pdf);
                Assert.Contains("(Checked by Ann) Tj", pdf);
            }
        }
    }
}
