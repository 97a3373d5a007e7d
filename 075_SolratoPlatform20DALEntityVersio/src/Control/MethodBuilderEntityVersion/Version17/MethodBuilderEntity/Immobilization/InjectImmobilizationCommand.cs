/*
 * Sealed immobilization injection contract covering flow rate, contact time, solution, the mix
 * flag, the solution and molecular weight variable flags, and a BaselineReportPoint flag declared
 * here. ReportPointDefinition and SupportsAlternativePath come from BaseImmobilizationCommand
 * unchanged.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsMix { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

		[DataMember]
		public bool BaselineReportPoint { get; set; }
	}
}
