/*
 * Groups an injection's type-and-index model with its user-defined variables and its sub-injection
 * count. The three values are set once in the constructor and exposed through get-only properties.
 * The constructor passes its arguments through without any checks.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.Services
{
    public class InjectionWithUserDefinedVariables
    {
        public InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; }
        public IReadOnlyCollection<IUserDefinedVariable> UserDefinedVariables { get; }
        public int SubInjectionCount { get; }

        public InjectionWithUserDefinedVariables(
            InjectionTypeAndIndexModel injectionTypeAndIndexModel, 
            IReadOnlyCollection<IUserDefinedVariable> userDefinedVariables, 
            int subInjectionCount)
        {
            InjectionTypeAndIndexModel = injectionTypeAndIndexModel;
            UserDefinedVariables = userDefinedVariables;
            SubInjectionCount = subInjectionCount;
        }
    }
}
