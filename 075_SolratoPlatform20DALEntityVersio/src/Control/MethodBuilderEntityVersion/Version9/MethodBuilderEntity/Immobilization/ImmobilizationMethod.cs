using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Method class for immobilization method
    /// </summary>
    [DataContract]
    public class ImmobilizationMethod : Method
    {
        /// <summary>
        /// Backing field for AnalysisTemperature. The serializer writes the property, not this
        /// field, so the XML element name comes from the property name.
        /// </summary>
        private int _analysisTemerature;
        /// <summary>
        /// Chip in instrument when opening the file
        /// </summary>
        [DataMember]
        public string StoredChip { get; set; }

        /// <summary>
        /// Is this protocol already modified with custom sensor chip in DataCollectionSteps
        /// </summary>
        [DataMember]
        public bool IsCustomMode { get; set; }

        /// <summary>
        /// The analysis temperature.
        /// </summary>
        [DataMember]
        public int AnalysisTemperature
        {
            get { return _analysisTemerature; }
            set { _analysisTemerature = value; }
        }
    }
}
