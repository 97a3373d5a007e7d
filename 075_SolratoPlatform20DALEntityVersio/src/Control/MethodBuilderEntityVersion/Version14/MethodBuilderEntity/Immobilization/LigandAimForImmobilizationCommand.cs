/*
 * Immobilization command that adds a flow cell, a channel and a target capture level to
 * BaseImmobilizationCommand. It overrides three flags so that they are serialized with this type.
 * The class is not sealed, so subclasses can override those flags again.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class LigandAimForImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// Flowcell
        /// </summary>
        [DataMember]
        public int FlowCell { get; set; }

        /// <summary>
        /// Channel
        /// </summary>
        [DataMember]
        public int Channel { get; set; }

        /// <summary>
        /// Target capture level to be immobilized
        /// </summary>
        [DataMember]
        public int TargetLevel { get; set; }

        #region IEntity23 implementation

        [DataMember]
        public override bool IsMix { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        #endregion
    }
}
