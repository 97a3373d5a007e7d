using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// The target level which the user want to reach in the L channel
    /// 
    /// </summary>
    [DataContract]
    public class LigandAimForImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// Flowcell in scope
        /// </summary>
        [DataMember]
        public int FlowCell { get; set; }

        /// <summary>
        /// Channel in scope
        /// </summary>
        [DataMember]
        public int Channel { get; set; }

        /// <summary>
        /// Target level in RU
        /// </summary>
        [DataMember]
        public int TargetLevel { get; set; }

        /// <summary>
        /// Override carries its own DataMember so the value is written for this type.
        /// </summary>
        [DataMember]
        public override bool IsMix
        {
            get; set;
        }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

		[DataMember]
		public override bool IsMolecularWeightVariable { get; set; }
    }
}
