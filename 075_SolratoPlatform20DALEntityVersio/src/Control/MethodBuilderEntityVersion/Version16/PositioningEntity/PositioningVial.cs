/*
 * Stores what a positioning vial holds: the solution, the concentration unit, wrapped nullable
 * concentration, molecular weight and dilution, named variables and a channel-used flag.
 * EmptyPositioningVial adds nothing, and listing it as a known type lets a PositioningVial-typed
 * member hold it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity
{
    [DataContract]
    [KnownType(typeof (EmptyPositioningVial))]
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
