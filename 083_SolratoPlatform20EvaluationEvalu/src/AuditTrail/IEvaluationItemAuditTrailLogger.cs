/*
 * Contract for item-scoped logging and for tagging entry text with the item name.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public interface IEvaluationItemAuditTrailLogger
    {
        string AppendEvalItemName(string entry);

        void AddLogEntry(string entry);
    }
}
