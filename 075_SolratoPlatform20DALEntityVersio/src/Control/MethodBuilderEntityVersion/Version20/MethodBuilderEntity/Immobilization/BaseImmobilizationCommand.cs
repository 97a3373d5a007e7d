/*
 * Abstract base for immobilization commands, adding a report point definition string, which
 * subclasses may override, and a flag for alternative path support.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization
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
