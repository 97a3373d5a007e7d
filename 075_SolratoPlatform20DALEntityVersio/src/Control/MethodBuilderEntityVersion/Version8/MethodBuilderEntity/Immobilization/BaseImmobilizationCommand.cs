/*
 * Abstract base for the immobilization commands. It adds an immobilization command type, a report
 * point definition that subclasses may override, and a map from flow path to flow cell selection.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        [DataMember]
        public CommandTypeImmobilization CommandImmobilizationType { get; set; }

        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        [DataMember]
        public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }        
    }
}
