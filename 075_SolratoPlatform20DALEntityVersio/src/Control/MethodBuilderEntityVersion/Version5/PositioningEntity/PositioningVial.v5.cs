/*
 * Describes a positioning vial's contents: row type, solution name, optional concentration,
 * molecular weight and dilution, and its variables. EmptyPositioningVial adds no members of its
 * own.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity
{
    [DataContract]
    public class PositioningVial
    {
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        [DataMember]
        public string Solution { get; set; }

        /// <summary>
        /// Nullable, so null means no value was given rather than zero.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }
    }

    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }
}
