/*
 * Declares three sealed BaseCommand subclasses for version 21. Each one stores only the base
 * members it overrides and marks, plus any members it adds itself.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands
{
    // Version 21 commands, the same contracts as versions 20 and 22.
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
        /// The getter returns true whatever was assigned and the setter discards its value, so a
        /// file storing false reads back as true and is written out as true again.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
    }

    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }
        [DataMember]
        public bool IsFlowRateEnabled { get; set; }
    }

    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
