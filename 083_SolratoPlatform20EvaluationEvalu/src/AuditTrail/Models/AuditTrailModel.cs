/*
 * Supplies an evaluation's full audit trail: the stored versions from the data provider, followed
 * by a draft version built from the logger's unsaved entries when there are any. Each read of
 * AuditTrail asks the data provider for a fresh data model and reads the logger again, so nothing
 * is cached between reads. The draft version is stamped with the current user's full name and
 * identity name, both taken from that same data model.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models
{
    public class AuditTrailModel : IAuditTrailProvider
    {
        private readonly IAuditTrailDataProvider _auditTrailDataProvider;
        private readonly IAuditTrailLogger _auditTrailLogger;

        public AuditTrailModel(IAuditTrailDataProvider auditTrailDataProvider, IAuditTrailLogger auditTrailLogger)
        {
            this._auditTrailDataProvider = auditTrailDataProvider;
            this._auditTrailLogger = auditTrailLogger;
        }

        public IEnumerable<AuditTrailEvaluationVersionModel> AuditTrail
        {
            get
            {
                var auditTrail = new List<AuditTrailEvaluationVersionModel>();

                AuditTrailDataModel auditTrailDataModel = _auditTrailDataProvider.CreateAuditTrailDataModel();
                // Saved versions keep the order the data provider returns them in. The draft
                // version, if there is one, is always appended last.
                auditTrail.AddRange(auditTrailDataModel.AuditTrail);

                AuditTrailEvaluationVersionModel? currentAuditTrailVersionModel =
                    GetCurrentAuditTrailEvaluationVersionModel(auditTrailDataModel.CurrentUserFullName, auditTrailDataModel.CurrentUserIdentityName);
                if (currentAuditTrailVersionModel != null)
                {
                    auditTrail.Add(currentAuditTrailVersionModel);
                }

                return auditTrail;
            }
        }

        // returns null if the swa or result file doesn't have unsaved changes in the audit trail
        private AuditTrailEvaluationVersionModel? GetCurrentAuditTrailEvaluationVersionModel(
            string? currentUserFullName, string? currentUserIdentityName)
        {
            AuditTrailEvaluationVersionModel? unsavedAuditTrail = null;

            // The unsaved entries are read from the logger, which returns them already sorted by
            // action date. An empty result means no draft version is created.
            List<AuditTrailEntryModel> evaluationVersionUnsavedAuditTrail = CurrentVersionUnsavedAuditTrail();
            if (evaluationVersionUnsavedAuditTrail.Any())
            {
                unsavedAuditTrail = AuditTrailEvaluationVersionModel.CreateDraftVersion(
                    currentUserFullName, currentUserIdentityName,
                    evaluationVersionUnsavedAuditTrail);
            }

            return unsavedAuditTrail;
        }

        private List<AuditTrailEntryModel> CurrentVersionUnsavedAuditTrail()
        {
            // Maps each logger entry to an AuditTrailEntryModel, keeping its date and action text.
            // ToList takes one snapshot, so the Any check and the draft version both see the same
            // entries.
            return _auditTrailLogger.AuditTrailEntries.Select(e =>
                new AuditTrailEntryModel(e.ActionDate, e.Action)).ToList();
        }
    }
}
