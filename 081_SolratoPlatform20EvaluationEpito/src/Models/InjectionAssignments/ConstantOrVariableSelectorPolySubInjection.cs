/*
 * Decides whether poly-sub-injection variables differ between entries. It uses the base selector's
 * check and, when that finds nothing, the solutions with null or empty values skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal class ConstantOrVariableSelectorPolySubInjection : ConstantOrVariableSelector
    {
        /// <summary>
        /// Each read creates a new instance, and the private constructor makes this the only way to
        /// get one.
        /// </summary>
        public static ConstantOrVariableSelectorPolySubInjection Default => new ConstantOrVariableSelectorPolySubInjection();

        private ConstantOrVariableSelectorPolySubInjection()
        {
        }

        public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
        {
            return
                base.CheckIfVariable(injectionVariables) ||
                CheckIfVariable(injectionVariables.Cast<IVariablesPolySubInjection>().ToArray());
        }

        private static bool CheckIfVariable(IReadOnlyCollection<IVariablesPolySubInjection> injectionVariablesPolySubInjection)
        {
            return
                injectionVariablesPolySubInjection.Select(i => i.Solution).SkipNullOrEmpty().IsVariable();
        }
    }
}
