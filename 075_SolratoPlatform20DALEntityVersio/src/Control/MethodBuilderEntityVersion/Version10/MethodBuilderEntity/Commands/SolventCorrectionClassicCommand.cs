/*
 * Holds the serialized settings of a classic solvent correction command: solutions per cycle, and
 * flow rate and contact time with their variable flags.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands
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
        /// Always reads true and discards writes, so it is serialized as true and any stored value
        /// is ignored on load.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get { return true; } set { } }

    }
}
