/*
 * Chooses the constant-or-variable selector that matches the runtime type of the injection
 * variables.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Factories;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    class SelectorFactory : ISelectorFactory
    {
        public IConstantOrVariableSelector Create(IVariables injectionVariables)
        {
            // The type checks run in the order Aba, Common, DualA, DualB, and the first match
            // wins, so an object implementing several of these interfaces gets the earliest
            // selector; each branch returns a shared Default instance.
            var aba = injectionVariables as IVariablesAba;
            if (aba != null)
            {
                return ConstantOrVariableSelectorAba.Default;
            }

            var common = injectionVariables as IVariablesCommon;
            if (common != null)
            {
                return ConstantOrVariableSelectorCommon.Default;
            }

            var dualA = injectionVariables as IVariablesDualA;
            if (dualA != null)
            {
                return ConstantOrVariableSelectorDualA.Default;
            }

            var dualB = injectionVariables as IVariablesDualB;
            if (dualB != null)
            {
                return ConstantOrVariableSelectorDualB.Default;
            }

            // Any other type, and also null, throws InvalidOperationException.
            throw new System.InvalidOperationException("Injection variable type not supported.");
        }
    }
}
