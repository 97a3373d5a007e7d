using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// The immobilization method entity.
    /// </summary>
    [DataContract]
    public class ImmobilizationMethod : Method
    {
        /// <summary>
        /// Backing field for AnalysisTemperature. The data member name comes from the property, so
        /// renaming this field does not change the stored format.
        /// </summary>
        private int _analysisTemerature;

        /// <summary>
        /// Gets or sets the stored chip.
        /// </summary>
        /// <value>
        /// The stored chip.
        /// </value>
        [DataMember]
        public string StoredChip { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this method is in custom mode.
        /// </summary>
        /// <value>
        /// <c>true</c> it the method is in custom mode; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsCustomMode { get; set; }

        /// <summary>
        /// Gets or sets the analysis temperature.
        /// </summary>
        /// <value>
        /// The analysis temperature.
        /// </value>
        [DataMember]
        public int AnalysisTemperature
        {
            // Plain pass-through with no range check. Unlike the other members, it is declared
            // only on the immobilization method, not on the base Method.
            get { return _analysisTemerature; }
            set { _analysisTemerature = value; }
        }
    }
}
