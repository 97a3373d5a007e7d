/*
 * Describes a positioning vial for serialization: its row type, solution, concentration unit,
 * three flagged nullable values and any extra variables. EmptyPositioningVial adds nothing but is
 * declared as a known type, so serialized data naming it can still be read.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity
{
    [DataContract]
    // Backward compatibility. Old epf files require this to be solved because there is EmptyPositioningVial class in them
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
        /// May be null; nothing here creates the collection.
        /// </summary>
        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }
    }

    /// <summary>
    /// Kept as a subclass with no members so that it maps to its own contract name.
    /// </summary>
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {}
}
