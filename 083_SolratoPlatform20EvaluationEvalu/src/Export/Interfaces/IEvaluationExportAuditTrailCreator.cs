/*
 * Builds an audit trail view model for export; IsAuditTrailAvailable reports whether one can be
 * created.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces
{
    public interface IEvaluationExportAuditTrailCreator
    {
        bool IsAuditTrailAvailable { get; }
        IAuditTrailViewModel Create();
    }
}
