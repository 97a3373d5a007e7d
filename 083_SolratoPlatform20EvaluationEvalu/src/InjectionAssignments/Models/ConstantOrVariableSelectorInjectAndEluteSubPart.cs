/*
 * Decides whether inject-and-elute sub-part variables count as variable. It first uses the base
 * checks and then checks the sub-part's own solution, contact time and deposition volume values.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal class ConstantOrVariableSelectorInjectAndEluteSubPart : ConstantOrVariableSelector
    {
        /// <summary>
        /// Each read creates a new instance.
        /// </summary>
        public static ConstantOrVariableSelectorInjectAndEluteSubPart Default
        {
            get { return new ConstantOrVariableSelectorInjectAndEluteSubPart(); }
        }

        private ConstantOrVariableSelectorInjectAndEluteSubPart()
        {
        }

        /// <summary>
        /// Returns true as soon as the base check or the sub-part check succeeds. `Cast` throws
        /// `InvalidCastException` if any element does not implement
        /// `IVariablesInjectAndEluteSubPart`. `ToArray` runs the cast once, so the three queries
        /// below reuse that array. Because the array's element type is narrower, the private static
        /// overload is called instead of this override, so it does not recurse.
        /// </summary>
        public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
        {
            if (base.CheckIfVariable(injectionVariables))
            {
                return true;
            }

            if (CheckIfVariable(injectionVariables
                .Cast<IVariablesInjectAndEluteSubPart>()
                .ToArray()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks each property in turn. Null values, and for `Solution` also empty strings, are
        /// filtered out before `IsVariable`, and the first property that reports true ends the
        /// check.
        /// </summary>
        private static bool CheckIfVariable(IReadOnlyCollection<IVariablesInjectAndEluteSubPart> injectionVariablesInjectAndEluteSubPart)
        {
            if (injectionVariablesInjectAndEluteSubPart
                .Select(i => i.Solution)
                .SkipNullOrEmpty()
                .IsVariable())
            {
                return true;
            }

            if (injectionVariablesInjectAndEluteSubPart
                .Select(i => i.ContactTime)
                .SkipNull()
                .IsVariable())
            {
                return true;
            }

            if (injectionVariablesInjectAndEluteSubPart
                .Select(i => i.DepositionVolume)
                .SkipNull()
                .IsVariable())
            {
                return true;
            }

            return false;
        }
    }
}
