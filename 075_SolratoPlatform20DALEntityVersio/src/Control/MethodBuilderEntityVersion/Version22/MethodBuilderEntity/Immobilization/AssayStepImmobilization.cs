using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// The member names and types below make up the saved format. Renaming or retyping one stops it
    /// from being read back from existing files. Each alternative in
    /// AssayStepImmobilizationAlternatives is itself an AssayStepImmobilization, so alternatives
    /// can nest to any depth. A null list is read back as null, not as an empty list.
    /// </summary>
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        #region Properties

        /// <summary>
        /// The Flow Path Value
        /// <see cref="AssayStepImmobilization.FlowPathValue"/>
        /// </summary>
        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }

        /// <summary>
        /// Value of any GxP lock of the flowpath value
        /// </summary>
        [DataMember]
        public bool IsGxPLockedFlowCells { get; set; }

        /// <summary>
        /// The same ligand for all channels chechbox
        /// Immobilization only
        /// </summary>
        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }

        /// <summary>
        /// The Immobilization Step Type
        /// <see cref="AssayStepImmobilization.ImmobilizationStepType"/>
        /// </summary>
        [DataMember]
        public ImmobilizationStepType ImmobilizationStepType { get; set; }

        /// <summary>
        /// Contains alternative <see cref="AssayStepImmobilization"/> with minimum overall recovery time.
        /// </summary>
        [DataMember]
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }

        #endregion
    }
}
