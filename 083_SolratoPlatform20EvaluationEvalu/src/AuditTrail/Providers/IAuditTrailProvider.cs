/*
 * Exposes an evaluation's audit trail as a sequence of versions, each carrying its audit entries.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers
{
    public interface IAuditTrailProvider
    {
        IEnumerable<AuditTrailEvaluationVersionModel> AuditTrail { get; }
    }
}
