using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Represents an AssayStepImmobilization.
    /// </summary>
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        /// <summary>
        /// The backing field is read and written only through FlowCellInUse.
        /// </summary>
        private FlowPathSelection _flowCellInUse;

        /// <summary>
        /// Gets or sets the flow cell in use.
        /// </summary>
        /// <value>
        /// The flow cell in use.
        /// </value>
        [DataMember]
        public FlowPathSelection FlowCellInUse
        {
            // Kept as an explicit field; the serialized member name comes from the property, not
            // from the field.
            get { return _flowCellInUse; }
            set { _flowCellInUse = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [set same ligand for all channels].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [set same ligand for all channels]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }
    }
}
