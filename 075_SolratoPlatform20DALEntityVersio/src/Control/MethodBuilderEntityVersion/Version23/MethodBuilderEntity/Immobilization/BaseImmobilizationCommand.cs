/*
 * An abstract base for immobilization commands that adds two things to BaseCommand: a stored
 * report point definition, which subclasses may override, and a flag for alternative path support.
 */
using System;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Baseclass for Commands used in a Immobilization Teplate
    /// </summary>    
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        [DataMember]
        public bool SupportsAlternativePath { get; set; }

    }
}
