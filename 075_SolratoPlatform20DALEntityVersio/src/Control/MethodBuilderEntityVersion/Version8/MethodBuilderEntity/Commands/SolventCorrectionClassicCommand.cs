/*
 * Data contract for a classic solvent correction command. It holds a count of solutions per cycle,
 * the flow rate and contact time with their variable flags, and a concentration flag fixed to
 * true.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands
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

        //Value MUST be true for this command
        [DataMember]
        public override bool IsConcentrationVariable {
            // Because the setter discards its value, deserializing false still reads back as true,
            // and every save writes true.
            get { return true; }
            //ignore any setting here.
            set {} }
    }
}
