using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Represents a step in the immobilization method entity. 
    /// </summary>
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        /// <summary>
        /// Explicit backing field; the member is serialized through the public property, not the
        /// field.
        /// </summary>
        private FlowPathSelection _flowCellInUse;

        /// <summary>
        /// Gets or sets the flow path to use.
        /// </summary>
        /// <value>
        /// The flow cell to use.
        /// </value>
        [DataMember]
        public FlowPathSelection FlowCellInUse
        {
            // Plain pass-through. The value is stored as given and is not checked against the
            // channels or flow cells of the method.
            get { return _flowCellInUse; }
            set { _flowCellInUse = value; }
        }
		
		/// <summary>
        /// Gets or sets a value indicating whether the same ligand should be immobilized to all channels of the flow cell.
        /// </summary>
        /// <value>
        /// <c>true</c> if the same ligand should be immobilized to all channels; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }
    }
}
