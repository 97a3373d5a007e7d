/*
 * Holds the version 9 positioning data. PositioningGroup, and PositioningVial with its variables,
 * are data contracts, while PlateDefinition and PositioningSettings carry no contract attributes.
 * PositioningSettings gathers the groups and the plate definitions in lists, alongside the
 * full-plate strategy and the tray settings. EmptyPositioningVial adds no members to
 * PositioningVial.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity
{
    // Version 9 contracts, the same as version 8 (the upgrade to 9 renames plate types and mix solutions only).
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }

    /// <summary>
    /// This type has no DataContract attribute, so if the data contract serializer handles it, the
    /// serializer treats each public read-write property as a member.
    /// </summary>
    public class PlateDefinition
    {
        public string PlateType { get; set; }
        public string PlateName { get; set; }
    }

    [DataContract]
    public class PositioningGroup
    {
        [DataMember]
        public PositioningGroupType GroupType { get; set; }
        [DataMember]
        public int GroupIndex { get; set; }
        [DataMember]
        public string GroupId { get; set; }
        [DataMember]
        public bool PoolingAllowed { get; set; }
        [DataMember]
        public PositioningDirection PositioningDirection { get; set; }
    }

    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }
        public List<PositioningGroup> Groups { get; set; }
        public List<PlateDefinition> PlateDefinitions { get; set; }
        public bool PreventSplitOfConcentrationSeries { get; set; }
        public int DefinedNumberOfTrays { get; set; }
    }

    [DataContract]
    public class PositioningVial
    {
        [DataMember]
        public PositionRowType PositionRowType { get; set; }
        [DataMember]
        public string Solution { get; set; }
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public double? Dilution { get; set; }
        /// <summary>
        /// The property is declared as IEnumerable, so callers get no count or indexer from it
        /// directly.
        /// </summary>
        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }
        [DataMember]
        public bool IsChannelUsed { get; set; }
    }

    [DataContract]
    public class PositioningVialVariable
    {
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Value is typed as object, so the serializer writes the runtime type along with the value
        /// and needs that type to be known when reading. ValueType is stored separately as a plain
        /// int.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
        [DataMember]
        public int ValueType { get; set; }
    }
}
