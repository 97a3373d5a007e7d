/*
 * Builds a data model holding an evaluation's saved audit trail versions and the current user's
 * names.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers
{
    public interface IAuditTrailDataProvider
    {
        AuditTrailDataModel CreateAuditTrailDataModel();
    }
}
