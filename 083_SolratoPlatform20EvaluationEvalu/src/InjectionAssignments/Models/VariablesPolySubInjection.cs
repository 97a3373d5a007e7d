/*
 * Variables for a poly sub-injection. It adds solution, concentration, molecular weight and
 * contact time, and passes the shared values through unchanged to the base.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal class VariablesPolySubInjection : Variables, IVariablesPolySubInjection
    {
        public string? Solution { get; }
        public float? Concentration { get; }
        public float? MolecularWeight { get; }
        public short? ContactTime { get; }

        /// <summary>
        /// `concentrations` is separate from the single `concentration` stored here. Only
        /// `concentrations` goes to the base.
        /// </summary>
        public VariablesPolySubInjection(InjectionKey injectionKey, StepKey stepKey, string? solution, float? concentration, float? molecularWeight, short? contactTime,
            IEnumerable<float?> concentrations, double? flowRate, short? dissociationTime,
            string? mixSolution, short? mixFraction, float? dilution, IEnumerable<IUserDefined> userDefinedVariables)
            : base(injectionKey, stepKey, concentrations, flowRate, dissociationTime, mixSolution, mixFraction, dilution, userDefinedVariables)
        {
            Solution = solution;
            Concentration = concentration;
            MolecularWeight = molecularWeight;
            ContactTime = contactTime;
        }
    }
}
