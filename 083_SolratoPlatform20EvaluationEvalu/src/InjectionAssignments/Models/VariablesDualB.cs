/*
 * Variable set for the B side of a dual injection. It adds solution B with its own concentration,
 * molecular weight and contact time to the shared settings. ConcentrationB is a single value,
 * separate from the inherited Concentrations sequence.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal class VariablesDualB : Variables, IVariablesDualB
    {
        public string SolutionB { get; }
        public float? ConcentrationB { get; }
        public float? MolecularWeightB { get; }
        public short? ContactTimeB { get; }

        /// <summary>
        /// The parameter order matches VariablesDualA, so the two sides can be built with the same
        /// argument sequence.
        /// </summary>
        public VariablesDualB(
            InjectionKey injectionKey,
            StepKey stepKey,
            string solutionB,
            float? concentrationB,
            float? molecularWeightB,
            short? contactTimeB,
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
            SolutionB = solutionB;
            ConcentrationB = concentrationB;
            MolecularWeightB = molecularWeightB;
            ContactTimeB = contactTimeB;
        }
    }
}
