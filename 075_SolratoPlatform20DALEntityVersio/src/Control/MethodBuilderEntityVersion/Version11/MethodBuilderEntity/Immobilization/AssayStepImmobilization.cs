/*
 * Immobilization assay step that records which flow path is in use and whether all channels share
 * one ligand. FlowCellInUse only reads and writes its backing field.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        private FlowPathSelection _flowCellInUse;

        [DataMember]
        public FlowPathSelection FlowCellInUse { get { return _flowCellInUse; } set { _flowCellInUse = value; } }

        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }
    }
}
