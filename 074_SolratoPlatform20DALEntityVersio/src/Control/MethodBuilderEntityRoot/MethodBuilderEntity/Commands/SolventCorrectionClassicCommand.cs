/*
 * Defines a serializable command that adds a per-cycle solution count and exposes the base flow
 * and contact settings as data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        [DataMember] public int NumberOfSolutionsPerCycle { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Concentration always reads as variable, because the getter returns true and the empty
        /// setter discards any assigned or deserialized value.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            get => true;
            set { }
        }
    }
}
