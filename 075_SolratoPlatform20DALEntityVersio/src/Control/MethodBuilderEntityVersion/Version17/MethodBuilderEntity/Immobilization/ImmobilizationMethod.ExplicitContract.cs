/*
 * Method subtype for immobilization that adds a stored chip string and a custom-mode flag; Method
 * lists it as a known type, so a member declared as Method can carry an ImmobilizationMethod
 * through serialization.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract(Name = @"ImmobilizationMethod")]
    public class ImmobilizationMethod : Method
    {
        [DataMember(IsRequired = false)]
        public string StoredChip { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsCustomMode { get; set; }

    }
}
