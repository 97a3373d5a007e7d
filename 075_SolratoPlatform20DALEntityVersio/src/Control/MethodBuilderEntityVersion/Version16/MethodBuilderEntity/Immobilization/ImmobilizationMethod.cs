/*
 * A Method variant for immobilization that adds a stored chip name and a custom mode flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization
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
