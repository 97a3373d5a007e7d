/*
 * Holds one immobilization result row and two enums for how a step ran and how an aim-for step
 * ended. XmlResultRepositoryHandler fills these rows from run XML, and ResultItemViewModel wraps
 * them for display and printing.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ImmobilizationResult.Models
{
    public enum AimForResultType
    {
        Default,
        AimForTargetLevelReached,
        AimForOutOfLigand,
        AimForMaxNoPulses,
        AimForResponseDecrease,
        PreConcentrationTooSlow,
        PreConcentrationTooFast
    }

    public enum StepType
    {
        Default,
        ContactTime,
        AimFor
    }

    public class Result
    {
        public int Channel { get; set; }

        public int FlowCell { get; set; }

        public string CycleType { get; set; }

        public string Ligand { get; set; }

        public double? ResponseBound { get; set; }

        public double? ResponseFinal { get; set; }

        public DateTimeOffset ImmobilizationDate { get; set; }

        public string Comments { get; set; }

        public double ContactTime { get; set; }

        public int? MolecularWeight { get; set; }

        public ChipSpotState State { get; set; }
        public Guid RunId { get; set; }

        public int Flow { get; set; }

        public StepType StepType { get; set; }

        /// <summary>
        /// GuidingFlowCell and GuidingChannel name the row that led the step. A row whose own
        /// FlowCell and Channel match them is the only one that shows the AimForResultType text.
        /// </summary>
        public int GuidingFlowCell { get; set; }

        public int GuidingChannel { get; set; }

        public int TargetLevel { get; set; }

        public AimForResultType AimForResultType { get; set; }
    }
}
