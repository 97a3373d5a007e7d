/*
 * Extends a method with a stored chip name and a custom mode flag; the method base lists this
 * class as a known type.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class ImmobilizationMethod : Method
    {
        [DataMember] 
        public string StoredChip { get; set; }

        [DataMember]
        public bool IsCustomMode { get; set; }
    }
}
