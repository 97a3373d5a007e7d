/*
 * Sealed immobilization injection command that overrides several solution, timing and flag members
 * of BaseCommand and adds a baseline report point flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization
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
        /// BaselineReportPoint is declared only here, so code holding a BaseImmobilizationCommand
        /// must cast to read it.
        /// </summary>
        [DataMember]
        public bool BaselineReportPoint { get; set; }
    }
}
