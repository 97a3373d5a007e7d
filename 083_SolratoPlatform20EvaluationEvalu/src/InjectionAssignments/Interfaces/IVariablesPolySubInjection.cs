/*
 * Variables for one poly sub-injection: a solution, plus optional concentration, molecular weight
 * and contact time.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    public interface IVariablesPolySubInjection : IVariables
    {
        string Solution { get; }
        float? Concentration { get; }
        float? MolecularWeight { get; }
        short? ContactTime { get; }
    }
}
