/*
 * Immobilization command, open for inheritance unlike the inject and wash immobilization commands,
 * that adds integer flow cell, channel and target level members and serializes optional mix,
 * solution-variable and molecular-weight flags.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract(Name = @"LigandAimForImmobilizationCommand")]
    public class LigandAimForImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// Flow cell
        /// </summary>
        [DataMember]
        public int FlowCell { get; set; }

        /// <summary>
        /// Channel
        /// </summary>
        [DataMember]
        public int Channel { get; set; }

        /// <summary>
        /// Target level
        /// </summary>
        [DataMember]
        public int TargetLevel { get; set; }

        #region Overrides

        /// <summary>
        /// Each of these flags defaults to false when the data omits it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public override bool IsMix { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMolecularWeightVariable { get; set; }

        #endregion Overrides
    }
}
