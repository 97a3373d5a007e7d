/*
 * An abstract base for immobilization commands that adds a report point definition and an
 * alternative-path flag to BaseCommand.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity;
using System;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        /// <summary>
        /// This property is virtual, so immobilization subclasses can override it.
        /// </summary>
        [DataMember]
        public virtual string ReportPointDefinition { get;  set; }

        [DataMember]
        public bool SupportsAlternativePath { get; set; }
    }
}
