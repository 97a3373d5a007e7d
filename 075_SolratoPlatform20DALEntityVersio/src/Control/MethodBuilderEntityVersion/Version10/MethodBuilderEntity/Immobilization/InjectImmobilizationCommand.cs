/*
 * Holds the settings of an immobilization inject: flow rate, contact time, solution name, mix
 * flag, solution and molecular weight variable flags, and whether a baseline report point is
 * taken.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization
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
        /// Declared here rather than overridden; false unless set or stored.
        /// </summary>
        [DataMember]
        public bool BaselineReportPoint { get; set; }
    }
}
