/*
 * Builds the full audit trail shown for an evaluation: saved versions from the data provider,
 * followed by a draft version holding actions logged in this session but not yet saved. The draft
 * holds the logger's entries in the order the logger returns them, which AuditTrailLogger sorts by
 * time. The draft is left out when there are no entries, for example when that logger was built
 * with the GxP flag off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public class AuditTrailModel: IAuditTrailProvider
    {
        private readonly IAuditTrailDataProvider _auditTrailDataProvider;
        private readonly IAuditTrailLogger _auditTrailLogger;

        public AuditTrailModel(
            IAuditTrailDataProvider auditTrailDataProvider,
            IAuditTrailLogger auditTrailLogger)
        {
            _auditTrailDataProvider = auditTrailDataProvider;
            _auditTrailLogger = auditTrailLogger;
        }

        public IEnumerable<AuditTrailEvaluationVersionModel> AuditTrail
        {
            get
            {
                var res = new List<AuditTrailEvaluationVersionModel>();
                // A fresh data model is requested on every read, so the saved versions and the
                // user names used for the draft reflect the provider's current state.
                var model = _auditTrailDataProvider.CreateAuditTrailDataModel();
                res.AddRange(model.AuditTrail);

                var currentVersionAuditTrail =
                    GetCurrentAuditTrailEvaluationVersionModel(model.CurrentUserFullName, model.CurrentUserIdentityName);

                // The draft, when present, always comes after all saved versions.
                if (currentVersionAuditTrail != null)
                {
                    res.Add(currentVersionAuditTrail);
                }

                return res;
            }
        }

        private AuditTrailEvaluationVersionModel GetCurrentAuditTrailEvaluationVersionModel(string currentUserFullName,
            string currentUserIdentityName)
        {
            AuditTrailEvaluationVersionModel currentVersionAuditTrail = null;
            var currentVersionUnsavedAuditTrail = CurrentVersionUnsavedAuditTrail();

            // An untouched session adds no empty draft version.
            if (currentVersionUnsavedAuditTrail.Any())
            {
                currentVersionAuditTrail = AuditTrailEvaluationVersionModel.CreateDraftVersion(
                    currentUserFullName, currentUserIdentityName, currentVersionUnsavedAuditTrail);
            }

            return currentVersionAuditTrail;
        }

        private List<AuditTrailEntryModel> CurrentVersionUnsavedAuditTrail()
        {
            return _auditTrailLogger.AuditTrailEntries
                .Select(e => new AuditTrailEntryModel(e.ActionDate, e.Action))
                .ToList();
        }
    }
}
