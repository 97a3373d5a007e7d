/*
 * Supplies the name of an evaluation item, read on demand.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public interface IEvaluationItemNameProvider
    {
        string Name { get; }
    }
}
