/*
 * Extends Method with a stored chip string and a custom mode flag. Method names this class as a
 * known type, so stored data can hold either type where a Method is expected.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization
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
