/*
 * Capture command stored by data contract, keeping solution, contact time, flow rate,
 * concentration, molecular weight and predip use, with a variability flag beside most values. It
 * is sealed, so no other command type extends it.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class CaptureCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Concentration and molecular weight are nullable, so an unset value stays distinct from
        /// zero.
        /// </summary>
        [DataMember]
        public Nullable<double> Concentration { get; set; }

        [DataMember]
        public Nullable<double> MolecularWeight { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

}
}
