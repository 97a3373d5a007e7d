/*
 * Describes what one vial holds: the row type, solution name, optional concentration, molecular
 * weight and dilution, any named variables, and whether the channel is used. EmptyPositioningVial
 * adds no members, so only its type tells it apart from an ordinary vial.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity
{
    [DataContract(Name = "PositioningVial")]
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

        [DataMember]
        public bool IsChannelUsed { get; set; }
    }

    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }
}
