/*
 * Abstract base for immobilization commands, adding an immobilization command type, an overridable
 * report point definition and a map from flow paths to flow cell selections on top of BaseCommand.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        #region Properties

        [DataMember]
        public CommandTypeImmobilization CommandImmobilizationType { get; set; }

        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        [DataMember]
        public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }

        #endregion
    }
}
