/*
 * Read-only string fields of one audit trail row, all already formatted for display.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels
{
    public interface IAuditTrailRowViewModel
    {
        string Version { get; }
        string Status { get; }
        string Date { get; }
        string Action { get; }
        string Name { get; }
        string UserName { get; }
        string UserId { get; }
        string Comment { get; }
    }
}
