/*
 * Abstract base for immobilization commands. It adds a report point definition string, which is
 * virtual so subclasses may override it, and a SupportsAlternativePath flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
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
