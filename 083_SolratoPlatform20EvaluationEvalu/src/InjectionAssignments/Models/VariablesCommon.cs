/*
 * Variable set for a single-solution injection that adds a solution, its molecular weight and a
 * contact time to the shared settings; every value is set once in the constructor.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal class VariablesCommon : Variables, IVariablesCommon
    {
        public string Solution { get; }
        public float? MolecularWeight { get; }
        public short? ContactTime { get; }

        /// <summary>
        /// The solution, molecular weight and contact time precede the shared settings, and flow
        /// rate and dissociation time share one parameter line.
        /// </summary>
        public VariablesCommon(
            InjectionKey injectionKey,
            StepKey stepKey,
            string solution,
            float? molecularWeight,
            short? contactTime,
            IEnumerable<float?> concentrations,
            double? flowRate, short? dissociationTime,
            string mixSolution,
            short? mixFraction,
            float? dilution,
            IEnumerable<IUserDefined> userDefinedVariables) : base(
                injectionKey,
                stepKey,
                concentrations,
                flowRate,
                dissociationTime,
                mixSolution,
                mixFraction,
                dilution,
                userDefinedVariables)
        {
            Solution = solution;
            MolecularWeight = molecularWeight;
            ContactTime = contactTime;
        }
    }
}
