/*
 * Variables for an inject-and-elute sub-part. It adds solution, contact time and deposition
 * volume, and passes only the keys, flow rate and user-defined variables to the base.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal class VariablesInjectAndEluteSubPart : Variables, IVariablesInjectAndEluteSubPart
    {
        public string? Solution { get; }
        public short? ContactTime { get; }
        public int? DepositionVolume { get; }

        /// <summary>
        /// An empty concentration array and four nulls go to the base. The nulls sit in the
        /// positions where the poly sub-injection variant passes dissociation time, mix solution,
        /// mix fraction and dilution.
        /// </summary>
        public VariablesInjectAndEluteSubPart(InjectionKey injectionKey, StepKey stepKey, string? solution, short? contactTime, double? flowRate, int? depositionVolume,
            IEnumerable<IUserDefined> userDefinedVariables)
            : base(injectionKey, stepKey, new float?[] { }, flowRate, null, null, null, null, userDefinedVariables)
        {
            Solution = solution;
            ContactTime = contactTime;
            DepositionVolume = depositionVolume;
        }
    }
}
