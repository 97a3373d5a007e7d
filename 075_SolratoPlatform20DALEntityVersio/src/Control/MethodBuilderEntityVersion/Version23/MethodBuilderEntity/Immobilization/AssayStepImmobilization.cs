/*
 * Extends AssayStep with immobilization settings: a flow path, a flag for locked flow cells, a
 * flag for using one ligand on all channels, a step type, and a list of alternative steps of this
 * same type, so steps can nest inside one another.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Baseclass for an AssayStepImmobilization   
    /// </summary>
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }

        [DataMember]
        public bool IsGxPLockedFlowCells { get; set; }

        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }


        [DataMember]
        public ImmobilizationStepType ImmobilizationStepType { get; set; }


        [DataMember]
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }        
    }
}
