/*
 * Base for immobilization commands, adding the immobilization command kind, a report point
 * definition and a map from flow path to flow cell selection. The map type is a
 * CollectionDataContract dictionary, written as Entry items each holding Key and Value elements
 * under the contract name FlowPathFlowCellMapDictionary.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public abstract class BaseImmobilizationCommand: BaseCommand
    {
        [DataMember]
        public CommandTypeImmobilization CommandImmobilizationType { get; set; }

        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        [DataMember]

        // Cannot be Dictionary because of: http://stackoverflow.com/questions/4399653/deserialize-dictionary-on-silverlight-with-datacontractjsonserializer
        public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
        
    }

    /// <summary>
    /// These names fix the stored XML; changing any of them stops existing data from loading.
    /// </summary>
    [CollectionDataContract(KeyName = "Key", ValueName = "Value", ItemName = "Entry", Name = "FlowPathFlowCellMapDictionary")]
    public class FlowPathFlowCellMapDictionary : Dictionary<FlowPathSelection, FlowCellSelectionType> { }
}
