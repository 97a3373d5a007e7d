using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Represents the base of an immobilization Command.
    /// </summary>
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the type of the command immobilization.
        /// </summary>
        /// <value>
        /// The type of the command immobilization.
        /// </value>
        [DataMember]
        public CommandTypeImmobilization CommandImmobilizationType { get; set; }

        /// <summary>
        /// Gets or sets the definition of the report point.
        /// </summary>
        /// <value>
        /// The report point definition.
        /// </value>
        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        /// <summary>
        /// Gets or sets the dictionary containing a map of the flowPath to the flowcell.
        /// </summary>
        /// <value>
        /// The flow path command path map.
        /// </value>
        [DataMember]
        public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
    }
}
