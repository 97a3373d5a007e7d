using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Immobilization variant of Method, made known through KnownType on Method.
    /// </summary>
    [DataContract]
    public class ImmobilizationMethod : Method
    {        
        /// <summary>
        /// Stored as a string, with no validation in this contract.
        /// </summary>
        [DataMember]
        public string StoredChip { get; set; }

        // Indicates if target (ligand Ready-To-Coupled, PEQ) is Custom (should NOT be used anymore)
        [DataMember]
        public bool IsCustomMode { get; set; }
    }
}
