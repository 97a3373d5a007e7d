/*
 * Variables for one inject-and-elute step: a solution, an optional contact time and an optional
 * deposition volume.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    public interface IVariablesInjectAndEluteSubPart : IVariables
    {
        string Solution { get; }
        short? ContactTime { get; }
        int? DepositionVolume { get; }
    }
}
