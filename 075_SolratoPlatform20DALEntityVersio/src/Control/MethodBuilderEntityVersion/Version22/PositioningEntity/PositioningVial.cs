/*
 * Describes the contents of one vial: its solution, concentration unit, three optional measured
 * values, named variables and whether its channel is used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity
{
    /// <summary>
    /// A member typed PositioningVial can carry an EmptyPositioningVial only because of this
    /// KnownType entry.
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

        /// <summary>
        /// The wrapper itself may be null, and its inner double? may be null whatever Used says.
        /// </summary>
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
}
