/*
 * Stores the flow rate, the contact time and their variable flags, plus a count of solutions per
 * cycle. It fixes the concentration-variable flag at true.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands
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

        [DataMember]
        public override bool IsConcentrationVariable 
        {
            // Always returns true and discards any value set, including one read during
            // deserialization.
            get { return true; }
            set { }
        }
    }
}
