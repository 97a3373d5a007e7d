/*
 * Variable set for an ABA-style injection. It extends the shared settings with a solution, its
 * molecular weight, a contact time, a pre-analyte contact time and a flanking solution. Every
 * value is set once in the constructor and exposed read-only.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal class VariablesAba : Variables, IVariablesAba
    {
        public string Solution { get; }
        public float? MolecularWeight { get; }
        public short? ContactTime { get; }
        public short? PreAnalyteContactTime { get; }
        public string FlankingSolution { get; }

        /// <summary>
        /// The five specific values come right after the keys and before the shared settings; the
        /// parameters are positional, so callers must keep this order when the signature changes.
        /// </summary>
        public VariablesAba(
            InjectionKey injectionKey,
            StepKey stepKey,
            string solution,
            float? molecularWeight,
            short? contactTime,
            short? preAnalyteContactTime,
            string flankingSolution,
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
            Solution = solution;
            MolecularWeight = molecularWeight;
            ContactTime = contactTime;
            PreAnalyteContactTime = preAnalyteContactTime;
            FlankingSolution = flankingSolution;
        }
    }
}
