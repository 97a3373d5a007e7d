using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Assay step for immobilization.
    /// </summary>
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        /// <summary>
        /// Backing field for the <see cref="FlowCellInUse"/> property.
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
            // The data member is the property, not the field, so the serializer reads and writes
            // through this getter and setter. Any logic added here runs during both saving and
            // loading.
            get
            {
                return _flowCellInUse;
            }

            // The value is stored as given, with no check, both when a file is loaded and when the
            // screen assigns it. Validation or change notification added here would also run for
            // every loaded file.
            set
            {
                _flowCellInUse = value;
            }
        }

        /// <summary>
        /// Gets or sets the state of whether to set the same ligand for all channels.
        /// </summary>
        /// <value>
        /// <c>true</c> to set the same ligand for all channels; otherwise, <c>false</c>.
        /// </value>
        /// Technically this is not part of the model version, i.e. this setting does not
        /// need to be saved to a file and loaded, so conceivably this could be set to get instead of get/set.
        /// However, this is set by the screen that displays immobilization ligand settings and 
        /// there a user may save the settins, which would load them in _another_ view (screen), hence get/set is needed.
        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }
    }
}
