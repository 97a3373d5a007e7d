/*
 * Describes a vial's contents: row type, solution name, named variables, and optional
 * concentration, molecular weight and dilution. For these three, null means no value was given,
 * which is distinct from zero.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity
{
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
        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }
    }
}
