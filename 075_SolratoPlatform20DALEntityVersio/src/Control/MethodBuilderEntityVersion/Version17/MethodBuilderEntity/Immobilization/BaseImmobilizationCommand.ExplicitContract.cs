/*
 * Abstract base for immobilization commands that adds to BaseCommand an optional report point
 * definition, virtual so subclasses may redeclare it, and a flag for alternative path support.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract(Name = @"BaseImmobilizationCommand")]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        /// <summary>
        /// Definition of the report point; 
        /// </summary>
        [DataMember(IsRequired = false)]
        public virtual string ReportPointDefinition { get; set; }

        [DataMember(IsRequired = false)]
        public bool SupportsAlternativePath { get; set; }
    }
}
