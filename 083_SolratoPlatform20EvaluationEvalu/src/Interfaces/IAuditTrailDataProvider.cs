using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    /// <summary>
    /// Interface for classes that can provide audit trail data.
    /// </summary>
    public interface IAuditTrailDataProvider
    {
        /// <summary>
        /// Create a data model containing the audit trail data.
        /// </summary>
        /// <returns>Data model.</returns>
        AuditTrailDataModel CreateAuditTrailDataModel();
    }
}
