/*
 * Declares the version 1 vial contracts. A PositioningVial describes what a position holds: a row
 * type, a solution, nullable concentration, molecular weight and dilution, and a list of named
 * variables. EmptyPositioningVial is a subtype of it with no members of its own.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity
{
    // Version 1 vial contracts, the same as version 2 (the upgrade to 2 copies them member by member).
    [DataContract]
    public class PositioningVial
    {
        #region Properties
        [DataMember]
        public PositionRowType PositionRowType { get; set; }
        [DataMember]
        public string Solution { get; set; }
        /// <summary>
        /// Nullable, so a vial without a concentration reads back as null rather than 0.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public double? Dilution { get; set; }
        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }
        #endregion
    }

    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {}

    [DataContract]
    public class PositioningVialVariable
    {
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Typed object, so each value is written with its runtime type; ValueType is a separate
        /// integer stored beside it.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
        [DataMember]
        public int ValueType { get; set; }
    }
}
