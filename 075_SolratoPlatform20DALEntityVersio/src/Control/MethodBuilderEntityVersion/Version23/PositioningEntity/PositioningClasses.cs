/*
 * Models how vials are placed for version 23. Settings hold the placement rules, the groups, the
 * plate definitions and the excluded hotel positions. Vials carry a solution and three optional
 * numbers, each paired with a Used flag, plus a list of named variables.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity
{
    // Version 23 positioning contracts, the same as version 22 (the upgrade to 23 leaves positioning as it is).
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }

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
        [DataMember]
        public VialAffinity VialAffinity { get; set; }
    }

    public class PositioningSettings
    {
        public FullPlateStrategy FullPlateStrategy { get; set; }
        public PositioningVialRowDirection VialRowDirection { get; set; }
        public PositioningMode PositioningMode { get; set; }
        /// <summary>
        /// Groups, PlateDefinitions and ExcludedPositions have no initializers, so each can be null
        /// as well as empty, and readers need to handle both cases.
        /// </summary>
        public List<PositioningGroup> Groups { get; set; }
        public List<PlateDefinition> PlateDefinitions { get; set; }
        public List<HotelPosition> ExcludedPositions { get; set; }
        public bool PreventSplitOfConcentrationSeries { get; set; }
        public bool PositionSeriesInDifferentRowsOrColumns { get; set; }
        /// <summary>
        /// A plain int with no range check here; an unset value is 0.
        /// </summary>
        public int DefinedNumberOfTrays { get; set; }
    }

    /// <summary>
    /// Used and Value are set independently. With double?, a value can be present while Used is
    /// false, and Used can be true while Value is null, so readers have to check both.
    /// </summary>
    [DataContract]
    public class PositioningValue<T>
    {
        [DataMember]
        public bool Used { get; set; }
        [DataMember]
        public T Value { get; set; }
    }

    /// <summary>
    /// The known type entry lets a stored EmptyPositioningVial be read back as its own type
    /// wherever a PositioningVial is expected. Without it, reading such a vial fails.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    public class PositioningVial
    {
        [DataMember]
        public PositionRowType PositionRowType { get; set; }
        [DataMember]
        public string Solution { get; set; }
        [DataMember]
        public ConcentrationUnit ConcentrationUnit { get; set; }
        [DataMember]
        public PositioningValue<double?> Concentration { get; set; }
        [DataMember]
        public PositioningValue<double?> MolecularWeight { get; set; }
        [DataMember]
        public PositioningValue<double?> Dilution { get; set; }
        /// <summary>
        /// Declared as IEnumerable, so on reading the serializer chooses the concrete collection it
        /// creates; code should not rely on getting back the collection type that was written.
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
        /// Value is typed object, so the serializer records its runtime type, and a type the
        /// serializer cannot resolve fails on writing or reading. The int ValueType is stored
        /// beside it, and nothing here checks that the two agree.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
        [DataMember]
        public int ValueType { get; set; }
    }
}
