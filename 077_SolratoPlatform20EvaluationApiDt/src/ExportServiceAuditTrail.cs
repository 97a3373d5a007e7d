/*
 * Copies the provider's audit trail into AuditTrail DTOs and attaches it to the evaluation's
 * regulated properties. Each evaluation version keeps its number, comment and modifier names, and
 * its modification date is formatted as ISO 8601 with UTC offset. Each of a version's entries is
 * reduced to its Action text. Both levels are materialized with ToList, so the provider's
 * collections are enumerated once, at call time.
 */
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    internal class ExportServiceAuditTrail
    {
        public static void ExportAuditTrail(IAuditTrailProvider auditTrailProvider, EvaluationData evaluationData)
        {
            var viewmodelAuditTrailEvaluationVersions = auditTrailProvider.AuditTrail;

            // A draft version is reported with HasUnsavedChanges true and the status "Unsaved";
            // any other version is "Saved".
            var dto = new AuditTrail
            {
                AuditTrailEvaluationVersions = viewmodelAuditTrailEvaluationVersions.Select(
                                                                                            a => new AuditTrailEvaluationVersion
                                                                                            {
                                                                                                EvaluationVersionNumber = a.EvaluationVersionNumber,
                                                                                                HasUnsavedChanges = a.IsDraftVersion,
                                                                                                Status = a.IsDraftVersion ? "Unsaved" : "Saved",
                                                                                                ModifiedDate = DateToStringConverter.ToIso8601WithUtcOffset(a.ModifiedDate),
                                                                                                ModifiedByFullName = a.ModifiedByFullName,
                                                                                                ModifiedByIdentityName = a.ModifiedByIdentityName,
                                                                                                VersionComment = a.VersionComment,
                                                                                                AuditTrailEntries = a.AuditTrailEntries.Select(
                                                                                                                                               e => new AuditTrailEntry
                                                                                                                                               {
                                                                                                                                                   Action = e.Action,
                                                                                                                                               }).ToList()
                                                                                            }).ToList()
            };

            // This replaces any audit trail already set. EvaluationProperties and
            // RegulatedEvaluationProperties must both exist, since both are dereferenced.
            evaluationData.EvaluationProperties.RegulatedEvaluationProperties.AuditTrail = dto;
        }
    }
}
