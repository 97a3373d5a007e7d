/*
 * Assay step for immobilization that adds the flow cell in use and whether one ligand applies to
 * all channels. FlowCellInUse simply reads and writes its backing field.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        private FlowPathSelection _flowCellInUse;


        [DataMember]
        public FlowPathSelection FlowCellInUse 
		{ 
			get
            {
                return _flowCellInUse;
            }
			set
            {
                _flowCellInUse = value;
            }
		}

        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }
    }
}
