using System;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Class for a AimForImmobilizationCommand
    /// </summary>   
    [DataContract]
    public class LigandAimForImmobilizationCommand : BaseImmobilizationCommand
    {
        #region Properties
        /// <summary>
        /// Property for FlowCell
        /// </summary>
        [DataMember]
        public int FlowCell { get; set; }

        /// <summary>
        /// Property for Channel
        /// </summary>       
        [DataMember]
        public int Channel { get; set; }

        /// <summary>
        /// Property for TargetLevell
        /// </summary>
        [DataMember]
        public int TargetLevel { get; set; }

        /// <summary>
        /// Property for Mix
        /// </summary>
        [DataMember]
        public override bool IsMix
        {
            // Overrides are redeclared with DataMember so these base values round-trip for this
            // command type.
            get;
            set;
        }

        /// <summary>
        /// Property for IsSolutionVariable
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsMolecularWeightVariable
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }

        #endregion
    }
}
