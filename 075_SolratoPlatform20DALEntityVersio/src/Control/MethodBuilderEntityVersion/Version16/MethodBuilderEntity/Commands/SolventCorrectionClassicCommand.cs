/*
 * Stores the settings of a classic solvent-correction command: how many solutions run per cycle,
 * and flow rate and contact time with their is-variable flags.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Commands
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
            // Always reports true, so callers see concentration as variable for this command
            // whatever was set, and serialization writes true.
            get
            {
                return true;
            } 
            // Discards the value, so a false read from stored data or set by code is lost.
            set
            {
            }
        }
    }
}
