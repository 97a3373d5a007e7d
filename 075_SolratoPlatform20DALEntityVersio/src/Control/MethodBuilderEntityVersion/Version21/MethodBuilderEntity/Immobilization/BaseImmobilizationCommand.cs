/*
 * Abstract base that gives every immobilization command a virtual report point definition, which
 * subclasses may override, and an alternative path switch.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization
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
