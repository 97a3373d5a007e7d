/*
 * Abstract base for immobilization commands, adding a command type, an optional report point
 * definition and a map from each flow path to one flow cell selection, all serialized with the
 * BaseCommand members.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands;
using JetBrains.Annotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        [DataMember]
        public CommandTypeImmobilization CommandImmobilizationType { get; set; }

        [DataMember]
        [CanBeNull]
        public virtual string ReportPointDefinition { get; set; }

        [DataMember]
        public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
    }
}
