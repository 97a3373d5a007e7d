/*
 * Decides whether inject-and-elute injection variables differ between entries. It uses the base
 * selector's check first, then the solutions with null or empty values skipped and the contact
 * times with nulls skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal class ConstantOrVariableSelectorInjectAndEluteSubPart : ConstantOrVariableSelector
    {
        /// <summary>
        /// Each read creates a new instance, and the private constructor makes this the only way to
        /// get one.
        /// </summary>
        public static ConstantOrVariableSelectorInjectAndEluteSubPart Default => new ConstantOrVariableSelectorInjectAndEluteSubPart();

        private ConstantOrVariableSelectorInjectAndEluteSubPart()
        {
        }

        public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
        {
            return
                base.CheckIfVariable(injectionVariables) ||
                CheckIfVariable(injectionVariables.Cast<IVariablesInjectAndEluteSubPart>().ToArray());
        }

        private static bool CheckIfVariable(IReadOnlyCollection<IVariablesInjectAndEluteSubPart> injectionVariablesInjectAndEluteSubPart)
        {
            return
                injectionVariablesInjectAndEluteSubPart.Select(i => i.Solution).SkipNullOrEmpty().IsVariable() ||
                injectionVariablesInjectAndEluteSubPart.Select(i => i.ContactTime).SkipNull().IsVariable();
        }
    }
}
