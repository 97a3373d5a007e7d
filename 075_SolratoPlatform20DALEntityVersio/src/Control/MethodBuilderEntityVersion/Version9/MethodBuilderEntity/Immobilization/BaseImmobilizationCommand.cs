using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Command for immobilization method
    /// </summary>
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        /// <summary>
        ///Type of this command, e.g. Activate/Deactivate
        /// </summary>
        [DataMember]
        public CommandTypeImmobilization CommandImmobilizationType { get; set; }

        /// <summary>
        /// Rule for report points within the command
        /// </summary>
        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        /// <summary>
        /// Dictionary for mapping channel and flowcell
        ///</summary>
        [DataMember]
        public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
    }

    /// <summary>
    /// Map from flowpath to flow cell selection
    /// </summary>
    [CollectionDataContract(Name = "FlowPathFlowCellMapDictionary", ItemName = "Entry", KeyName = "Key", ValueName = "Value")]
    public class FlowPathFlowCellMapDictionary : Dictionary<FlowPathSelection, FlowCellSelectionType>
    {

    }



}
