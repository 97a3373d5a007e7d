/*
 * Immobilization inject command, sealed, that saves flow rate, contact time, solution name, mix
 * flag and two variability flags, and adds a flag for a baseline report point.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsMix { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Added by this class; the report point definition itself comes from
        /// BaseImmobilizationCommand.
        /// </summary>
        [DataMember]
        public bool BaselineReportPoint { get; set; }

    }
}
