using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization
{
	/// <summary>
	/// This class had been modified: For the new CAP/COOH/STV protocol
	/// </summary> 
    [DataContract]
    public class ImmobilizationMethod : Method
    {
	/// <summary>
	/// Used in Sure to know which immobilization chip we try to immobilize on
	/// </summary>
        [DataMember]
        public string StoredChip { get; set; }

        /// <summary>
        /// Set when the method runs in custom mode.
        /// </summary>
        [DataMember]
        public bool IsCustomMode { get; set; }
 		
    }
}
