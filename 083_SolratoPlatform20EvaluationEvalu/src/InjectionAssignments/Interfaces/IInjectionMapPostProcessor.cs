/*
 * Takes variables and an injection map and returns an InjectionMap, so callers should keep the
 * returned map rather than the argument.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    public interface IInjectionMapPostProcessor
    {
        InjectionMap PostProcess(IReadOnlyCollection<IVariables> variables, InjectionMap injectionMap);
    }
}
