/*
 * Assay step for immobilization that adds the flow cell in use and a same-ligand-for-all-channels
 * flag; FlowCellInUse simply reads and writes its backing field.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        private FlowPathSelection _flowCellInUse;

        [DataMember]
        public FlowPathSelection FlowCellInUse
        {
            get => _flowCellInUse;
            set => _flowCellInUse = value;
        }

        [DataMember]
        public bool SetSameLigandForAllChannels { get; set;}
    }
}
