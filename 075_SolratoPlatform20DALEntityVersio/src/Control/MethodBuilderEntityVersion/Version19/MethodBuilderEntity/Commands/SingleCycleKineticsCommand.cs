/*
 * Stores a single cycle kinetics command: how many concentrations run per cycle, plus solution,
 * molecular weight, contact, flow rate and dissociation settings. Each time or rate is paired with
 * a flag saying whether it is variable. The region blocks only group lines, so SolutionName
 * sitting outside them has no effect on the stored form.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;
    using Version;

    [DataContract]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }


        #region Solution

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        #endregion

        #region Molecular weight

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Null when no molecular weight is stored.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

        [DataMember]
        public override string SolutionName { get; set; }

        #region Contact

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        #endregion

        #region Flow Rate

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        #endregion

        #region Dissociation

        [DataMember]
        public override int DissociationTime { get; set; }

        [DataMember]
        public override bool IsDissociationTimeVariable { get; set; }

        #endregion

    }
}
