/*
 * Contract for logging entries against one evaluation item and reading its name.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers
{
    public interface IEvaluationItemAuditTrailLogger
    {
        string? EvalItemName();
        void AddLogEntry(string entry);
    }
}
