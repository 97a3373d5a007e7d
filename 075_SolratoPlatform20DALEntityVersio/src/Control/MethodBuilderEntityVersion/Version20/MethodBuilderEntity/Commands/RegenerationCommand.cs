/*
 * Regeneration command that overrides the base's predip, solution, contact, high viscosity and
 * flow rate members; the flags and solution name would otherwise read as false or empty and drop
 * any value set.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class RegenerationCommand : BaseCommand
    {
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// IsHighViscosity reads false in the base whatever is assigned.
        /// </summary>
        [DataMember]
        public override bool IsHighViscosity { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }
}
