/*
 * Exposes the audit trail of an evaluation as a sequence of version models.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public interface IAuditTrailProvider
    {
        IEnumerable<AuditTrailEvaluationVersionModel> AuditTrail { get; }
    }
}
