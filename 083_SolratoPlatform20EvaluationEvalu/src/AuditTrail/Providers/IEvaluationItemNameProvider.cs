/*
 * Supplies the name of an evaluation item as a string.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers
{
    public interface IEvaluationItemNameProvider
    {
        string Name { get; }
    }
}
