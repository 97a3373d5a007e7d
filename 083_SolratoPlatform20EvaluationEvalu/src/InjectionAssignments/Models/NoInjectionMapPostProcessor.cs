/*
 * Post-processor that returns the injection map it receives, the same instance and unchanged, and
 * ignores the variables.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal sealed class NoInjectionMapPostProcessor : IInjectionMapPostProcessor
    {
        /// <summary>
        /// Each read creates a new instance.
        /// </summary>
        public static IInjectionMapPostProcessor Default { get { return new NoInjectionMapPostProcessor(); } }

        private NoInjectionMapPostProcessor()
        {
        }

        public InjectionMap PostProcess(IReadOnlyCollection<IVariables> variables, InjectionMap injectionMap)
        {
            return injectionMap;
        }
    }
}
