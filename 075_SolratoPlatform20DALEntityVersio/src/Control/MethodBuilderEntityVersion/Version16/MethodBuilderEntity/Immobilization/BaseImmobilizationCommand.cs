/*
 * Abstract base for immobilization commands; it adds a virtual report point definition string and
 * a flag saying whether the command supports an alternative path.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        [DataMember]
        public bool SupportsAlternativePath { get; set; }
    }
}
