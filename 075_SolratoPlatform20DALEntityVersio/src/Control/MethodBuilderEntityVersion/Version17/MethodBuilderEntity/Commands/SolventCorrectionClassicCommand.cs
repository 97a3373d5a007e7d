/*
 * Serializes the number of solutions per cycle, plus flow rate and contact time with their
 * variable flags, and pins IsConcentrationVariable to true.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// The getter returns true and the setter discards its value. A stored false therefore
        /// reads back as true, and every write emits true.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get { return true; } set { } }
    }
}
