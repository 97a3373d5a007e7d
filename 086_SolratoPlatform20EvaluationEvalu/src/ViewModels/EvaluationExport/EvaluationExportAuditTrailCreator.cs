/*
 * Decides at construction whether an export gets an audit trail view model. The flag passed in
 * fixes IsAuditTrailAvailable for the object's lifetime, and each Create call either returns null
 * or builds a fresh AuditTrailViewModel from the stored provider and feature.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.AuditTrail;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportAuditTrailCreator
    {
        private readonly IAuditTrailProvider _auditTrailProvider;
        private readonly IGxPFeature _gxPFeature;
        public bool IsAuditTrailAvailable { get; }

        public EvaluationExportAuditTrailCreator(bool isGxPPublishedProcedure, IAuditTrailProvider auditTrailProvider, IGxPFeature gxPFeature)
        {
            IsAuditTrailAvailable = isGxPPublishedProcedure;
            _auditTrailProvider = auditTrailProvider;
            _gxPFeature = gxPFeature;
        }

        public AuditTrailViewModel Create()
        {
            // Callers must handle a null result. When the flag was false, Create never builds a
            // view model, and nothing is cached between calls.
            if (!IsAuditTrailAvailable)
            {
                return null;
            }

            return new AuditTrailViewModel(_auditTrailProvider, _gxPFeature);
        }
    }
}
