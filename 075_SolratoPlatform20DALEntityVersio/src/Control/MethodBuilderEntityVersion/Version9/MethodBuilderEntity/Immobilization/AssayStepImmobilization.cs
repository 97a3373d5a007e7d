/*
 * Assay step data for immobilization, adding to AssayStep the selected flow path and whether one
 * ligand is used for all channels; the flow path property only passes through to its private
 * field.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization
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
        public bool SetSameLigandForAllChannels { get; set; }
    }
}
