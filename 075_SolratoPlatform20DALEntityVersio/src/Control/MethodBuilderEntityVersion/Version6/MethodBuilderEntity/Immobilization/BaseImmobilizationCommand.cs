/*
 * Abstract base for immobilization commands that adds a command type, a report point definition
 * derived commands may override, and a map from flow path to flow cell.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization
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
