using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// The base immobilization command entity.
    /// </summary>
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the command immobilization type.
        /// </summary>
        /// <value>
        /// The command immobilization type.
        /// </value>
        [DataMember]
        public CommandTypeImmobilization CommandImmobilizationType { get; set; }

        /// <summary>
        /// Gets or sets the report point definition.
        /// </summary>
        /// <value>
        /// The report point definition.
        /// </value>
        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        /// <summary>
        /// Gets or sets the flow path to its corresponding flow cell.
        /// The key consists of the flow path name from <see cref="FlowPathSelection"/>,
        /// the corresponding value is a flow cell value of the <see cref="FlowCellSelectionType"/> constants.
        /// The tray cell and rack cell values are converted to their indices when creating the cycle data methods for a Solrato instrument.
        /// E.g.:
        /// Flow path A = "Immobilized_Ligand_Level_RU"
        /// Flow path B = "Immobilized_Ligand_Level_RU"
        /// Flow path C = FlowCellSelectionType.RackCell
        /// </summary>
        [DataMember]
        public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
    }
}
