using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Template for Inject command, used by immobilization method
    /// </summary>
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// Flow rate
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Contact time.
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Solution name
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Is vortexing or pipette mixing
        /// </summary>
        [DataMember]
        public override bool IsMix { get; set; }

        /// <summary>
        /// Is this variable
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Is molecular weight variable
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Baseline reporting point
        /// </summary>
        [DataMember]
        public bool BaselineReportPoint { get; set; }
    }
}
