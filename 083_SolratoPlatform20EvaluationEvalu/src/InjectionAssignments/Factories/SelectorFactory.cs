/*
 * Picks the constant-or-variable selector that matches the runtime kind of an injection variables
 * object, returning that kind's Default selector.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Factories
{
    public interface ISelectorFactory
    {
        IConstantOrVariableSelector Create(IVariables injectionVariables);
    }

    internal class SelectorFactory : ISelectorFactory
    {
        public IConstantOrVariableSelector Create(IVariables injectionVariables)
        {
            // Cases are tried top to bottom, so an object implementing several of these interfaces
            // gets the first match. Any other kind throws InvalidOperationException.
            switch (injectionVariables)
            {
                case IVariablesAba _:
                    return ConstantOrVariableSelectorAba.Default;
                case IVariablesCommon _:
                    return ConstantOrVariableSelectorCommon.Default;
                case IVariablesDualA _:
                    return ConstantOrVariableSelectorDualA.Default;
                case IVariablesDualB _:
                    return ConstantOrVariableSelectorDualB.Default;
                default:
                    throw new InvalidOperationException("Injection variable type not supported.");
            }
        }
    }
}
