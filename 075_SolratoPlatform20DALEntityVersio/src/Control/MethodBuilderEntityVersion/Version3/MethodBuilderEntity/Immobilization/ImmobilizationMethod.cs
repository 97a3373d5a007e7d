using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Represents an ImmobilizationMethod.
    /// </summary>
    [DataContract]
    public class ImmobilizationMethod : Method
    {
        /// <summary>
        /// Gets or sets the stored chip.
        /// </summary>
        /// <value>
        /// The stored chip.
        /// </value>
        [DataMember]
        public string StoredChip { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is custom mode; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsCustomMode { get; set; }

        /// <summary>
        /// The field name is misspelled, but it is not serialized, so renaming it does not affect
        /// saved files.
        /// </summary>
        private int _analysisTemerature;

        /// <summary>
        /// Gets or sets the analysis temperature.
        /// </summary>
        /// <value>
        /// The analysis temperature.
        /// </value>
        [DataMember]
        public int AnalysisTemperature
        {
            // The serialized member is AnalysisTemperature; it defaults to 0 when absent from the
            // file.
            get { return _analysisTemerature; }
            set { _analysisTemerature = value; }
        }
    }
}
