/*
 * Builds the audit trail view model used when exporting an evaluation. It does this only when the
 * constructor was told the procedure is a GxP published one; otherwise Create returns null, and
 * callers must handle that. Each Create call returns a new AuditTrailViewModel, whose constructor
 * reads the provider's audit trail at once.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Export
{
    public class EvaluationExportAuditTrailCreator : IEvaluationExportAuditTrailCreator
    {
        private readonly IAuditTrailProvider _auditTrailProvider;
        private readonly IGxPFeature _gxPFeature;
        public bool IsAuditTrailAvailable { get; }

        public EvaluationExportAuditTrailCreator(bool isGxPPublishedProcedure, IAuditTrailProvider auditTrailProvider, IGxPFeature gxPFeature)
        {
            // The flag is read-only and set only here, so availability cannot change for the
            // lifetime of the creator.
            IsAuditTrailAvailable = isGxPPublishedProcedure;
            _auditTrailProvider = auditTrailProvider;
            _gxPFeature = gxPFeature;
        }

        public IAuditTrailViewModel? Create()
        {
            if (!IsAuditTrailAvailable)
            {
                return null;
            }

            return new AuditTrailViewModel(this._auditTrailProvider, this._gxPFeature);
        }
    }
}
