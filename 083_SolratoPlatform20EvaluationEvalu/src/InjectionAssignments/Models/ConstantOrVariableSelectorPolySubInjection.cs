/*
 * Decides whether poly sub-injection variables count as variable. It first uses the base checks
 * and then checks the sub-injection's solution, concentration, contact time and molecular weight
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal class ConstantOrVariableSelectorPolySubInjection : ConstantOrVariableSelector
    {
        public static ConstantOrVariableSelectorPolySubInjection Default
        {
            // Each read creates a new instance.
            get { return new ConstantOrVariableSelectorPolySubInjection(); }
        }

        private ConstantOrVariableSelectorPolySubInjection()
        {
        }

        /// <summary>
        /// Short-circuits on the base check. `Cast` throws `InvalidCastException` if any element is
        /// not an `IVariablesPolySubInjection`. The narrower array type makes the call go to the
        /// private static overload, not back into this override.
        /// </summary>
        public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
        {
            if (base.CheckIfVariable(injectionVariables))
            {
                return true;
            }

            if (CheckIfVariable(injectionVariables
                .Cast<IVariablesPolySubInjection>()
                .ToArray()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Properties are checked in order: solution, concentration, contact time and molecular
        /// weight. Nulls, and for `Solution` empty strings, are filtered out before `IsVariable`,
        /// and the first property that reports true returns.
        /// </summary>
        private static bool CheckIfVariable(IReadOnlyCollection<IVariablesPolySubInjection> injectionVariablesPolySubInjection)
        {
            if (injectionVariablesPolySubInjection
                .Select(i => i.Solution)
                .SkipNullOrEmpty()
                .IsVariable())
            {
                return true;
            }

            if (injectionVariablesPolySubInjection
                .Select(i => i.Concentration)
                .SkipNull()
                .IsVariable())
            {
                return true;
            }

            if (injectionVariablesPolySubInjection
                .Select(i => i.ContactTime)
                .SkipNull()
                .IsVariable())
            {
                return true;
            }

            if (injectionVariablesPolySubInjection
                .Select(i => i.MolecularWeight)
                .SkipNull()
                .IsVariable())
            {
                return true;
            }

            return false;
        }
    }
}
