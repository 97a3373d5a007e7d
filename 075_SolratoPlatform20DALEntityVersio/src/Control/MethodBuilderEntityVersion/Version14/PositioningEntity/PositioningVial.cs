/*
 * Describes the contents of a positioning vial: its row type, solution name, concentration unit,
 * and three flagged optional numbers for concentration, molecular weight and dilution. It also
 * holds a set of named variables and a channel-used flag. EmptyPositioningVial adds no members and
 * differs only by its type. The known-type attribute lets it travel wherever a PositioningVial is
 * declared.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity
{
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
        /// Declared as IEnumerable, so callers can enumerate these variables but cannot add to them
        /// through this property.
        /// </summary>
        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }
    }

    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }

    [DataContract]
    public class PositioningVialVariable
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Typed as object, so any non-primitive value stored here must be a type the serializer
        /// knows. ValueType is kept as a separate integer beside it.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public int ValueType { get; set; }
    }
}
