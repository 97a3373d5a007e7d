/*
 * Variable set for the A side of a dual injection. It adds solution A with its own concentration,
 * molecular weight and contact time to the shared settings. ConcentrationA is a single value,
 * separate from the inherited Concentrations sequence.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal class VariablesDualA : Variables, IVariablesDualA
    {
        public string SolutionA { get; }
        public float? ConcentrationA { get; }
        public float? MolecularWeightA { get; }
        public short? ContactTimeA { get; }

        /// <summary>
        /// The four A-specific values sit between the keys and the shared settings, and
        /// ConcentrationA comes before MolecularWeightA.
        /// </summary>
        public VariablesDualA(
            InjectionKey injectionKey,
            StepKey stepKey,
            string solutionA,
            float? concentrationA,
            float? molecularWeightA,
            short? contactTimeA,
            IEnumerable<float?> concentrations,
            double? flowRate,
            short? dissociationTime,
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
            SolutionA = solutionA;
            ConcentrationA = concentrationA;
            MolecularWeightA = molecularWeightA;
            ContactTimeA = contactTimeA;
        }
    }
}
