/*
 * Checks that report data built by the report data export service carries the evaluation name, the
 * GxP flag and the audit trail. The audit trail comes from the provider passed in. The test then
 * checks that the same report, wrapped in an export root, serializes to both JSON and XML.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportDataExport.Serializers;
using Xunit;

namespace Solrato.Tests.Report
{
    public class ReportDataExportTests
    {
        /// <summary>
        /// Supplies exactly one saved version, numbered 3, holding one audit entry. The test can
        /// therefore use `Single` on both levels.
        /// </summary>
        private sealed class AuditTrailFake : IAuditTrailProvider
        {
            public IEnumerable<AuditTrailEvaluationVersionModel> AuditTrail { get; } = new[]
            {
                AuditTrailEvaluationVersionModel.Create(3, new DateTimeOffset(2020, 1, 2, 3, 4, 5, TimeSpan.Zero), "Ann Lee", "ann", "Saved",
                    new[] { new AuditTrailEntryModel(DateTimeOffset.Now, "Curve excluded") })
            };
        }

        [Fact]
        public void ReportDataOfAnEvaluationCarriesItsAuditTrailAndSerializesToJsonAndXml()
        {
            // No evaluation items and null dependencies. Only the name, the GxP flag and the audit
            // trail feed the report.
            var service = new ReportDataExportService(new List<EvaluationItemViewModel>(), null, null, null, null);

            ReportEvaluation report = service.CreateReportData("Eval A", true, new ProgressService(), new AuditTrailFake());

            Assert.Equal("Eval A", report.EvaluationName);
            Assert.True(report.IsGxPEvaluation);
            var version = Assert.Single(report.AuditTrail.AuditTrailEvaluationVersions);
            Assert.Equal(3, version.EvaluationVersionNumber);
            // The modified date is expected as an ISO 8601 string that keeps the zero UTC offset,
            // taken from the version's `DateTimeOffset`.
            Assert.Equal("2020-01-02T03:04:05+00:00", version.ModifiedDate);
            Assert.Equal("Curve excluded", Assert.Single(version.AuditTrailEntries).Action);

            // Data format version 2 is recorded in the root alongside the report.
            var root = new EvaluationExportRoot(report, new DataFormatInformation { DataFormatVersion = 2 });
            // Without `isXml` the serializer writes JSON. The audit entry's action text must
            // appear in the output.
            Assert.Contains("Curve excluded", new ExternalExportSerializer(root).SerializedExternalExportRoot);
            Assert.Contains("Eval A", new ExternalExportSerializer(root, isXml: true).SerializedExternalExportRoot);
        }
    }
}
