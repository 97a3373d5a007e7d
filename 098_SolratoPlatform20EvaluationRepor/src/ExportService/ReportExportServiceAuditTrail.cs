using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    /// <summary>
    /// Contains audit trail export logic.
    /// </summary>
    internal class ReportExportServiceAuditTrail
    {
        /// <summary>
        /// Exports the audit trail of the evaluation to be exported. See the param reportEvaluation.
        /// </summary>
        /// <param name="auditTrailProvider">The audit trail provider that this report is based on.</param>
        /// <param name="reportEvaluation">The report evaluation that is to be exported.</param>
        public static void ExportAuditTrail(
            IAuditTrailProvider auditTrailProvider,
            ReportEvaluation reportEvaluation)
        {


            // Each audit trail version becomes one exported version with its entries in provider
            // order.
            var auditTrailEvaluationVersions = auditTrailProvider.AuditTrail;

            var auditTrail = new ReportAuditTrail
            {
                AuditTrailEvaluationVersions = auditTrailEvaluationVersions
                    .Select(a =>
                    {

                        // Only the Action of each entry is exported; other entry data is dropped.
                        return new ReportAuditTrailEvaluationVersion
                        {
                            EvaluationVersionNumber = a.EvaluationVersionNumber,
                            ModifiedDate = DateToStringConverter.ToIso8601WithUtcOffset(a.ModifiedDate),
                            ModifiedByFullName = a.ModifiedByFullName,
                            ModifiedByIdentityName = a.ModifiedByIdentityName,
                            Description = a.VersionComment,
                            AuditTrailEntries = a.AuditTrailEntries.Select(e => new ReportAuditTrailEntry
                            {
                                Action = e.Action
                            }).ToList()
                        };
                    }).ToList()
            };


            // Replaces any audit trail already set on the report evaluation.
            reportEvaluation.AuditTrail = auditTrail;
        }
    }
}
