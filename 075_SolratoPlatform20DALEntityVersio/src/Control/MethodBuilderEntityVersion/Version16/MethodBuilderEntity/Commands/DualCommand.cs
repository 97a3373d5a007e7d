/*
 * Stores the settings of a dual command: solution, flow rate, concentration, molecular weight and
 * contact time, each paired with an is-variable flag, plus the predip choice. Inherited members
 * are overridden by plain auto-properties marked DataMember.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class DualCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Declared here as a nullable double, so an unset value round-trips as null rather than
        /// zero.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
