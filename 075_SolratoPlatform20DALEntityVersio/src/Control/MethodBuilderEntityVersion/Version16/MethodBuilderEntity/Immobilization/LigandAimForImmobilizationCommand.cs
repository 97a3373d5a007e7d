/*
 * An immobilization command aimed at a target level on a given flow cell and channel, with mix and
 * is-variable flags overridden as stored auto-properties.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class LigandAimForImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// FlowCell, Channel and TargetLevel are plain ints with no range check here; any value is
        /// stored as given.
        /// </summary>
        [DataMember]
        public int FlowCell { get; set; }

        [DataMember]
        public int Channel { get; set; }

        [DataMember]
        public int TargetLevel { get; set; }

        [DataMember]
        public override bool IsMix { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
    }
}
