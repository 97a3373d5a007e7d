/*
 * Abstract base for the per-injection variable sets. It holds the injection and step keys plus the
 * settings every kind shares: concentrations, flow rate, dissociation time, mix solution and
 * fraction, dilution and user-defined variables. Subclasses add solution-specific fields and pass
 * the shared values through this constructor.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal abstract class Variables : IVariables
    {
        public InjectionKey InjectionKey { get; }
        public StepKey StepKey { get; }

        /// <summary>
        /// Stored as the reference passed in, so a lazy sequence is evaluated again on each
        /// enumeration.
        /// </summary>
        public IEnumerable<float?> Concentrations { get; }
        public double? FlowRate { get; }
        public short? DissociationTime { get; }
        public string MixSolution { get; }
        public short? MixFraction { get; }
        public float? Dilution { get; }

        public IEnumerable<IUserDefined> UserDefinedVariables { get; }

        protected Variables(
            InjectionKey injectionKey,
            StepKey stepKey,
            IEnumerable<float?> concentrations,
            double? flowRate,
            short? dissociationTime,
            string mixSolution,
            short? mixFraction,
            float? dilution,
            IEnumerable<IUserDefined> userDefinedVariables)
        {
            InjectionKey = injectionKey;
            StepKey = stepKey;
            Concentrations = concentrations;
            FlowRate = flowRate;
            DissociationTime = dissociationTime;
            MixSolution = mixSolution;
            MixFraction = mixFraction;
            Dilution = dilution;
            UserDefinedVariables = userDefinedVariables;
        }
    }
}
