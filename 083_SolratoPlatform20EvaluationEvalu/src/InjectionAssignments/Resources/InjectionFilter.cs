/*
 * Keeps a fixed set of variables types and reports whether a given type is one of them.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Resources {
    internal static class InjectionFilter
    {
        /// <summary>
        /// Ten types are listed; any type not named here makes Contains return false.
        /// </summary>
        private static readonly HashSet<VariablesType> Set = new HashSet<VariablesType>
        {
            VariablesType.Analyte,
            VariablesType.Aba,
            VariablesType.General,
            VariablesType.Capture,
            VariablesType.Enhancement,
            VariablesType.SingleCycleKinetics,
            VariablesType.Regeneration,
            VariablesType.Ligand,
            VariablesType.DualA,
            VariablesType.DualB,
        };
        public static bool Contains(VariablesType variablesType)
        {
            return Set.Contains(variablesType);
        }
    }
}
