/*
 * Stores an immobilization injection: flow rate, contact time, solution name, mix flag, variable
 * flags for solution and molecular weight, and a baseline report point flag. The overrides are
 * marked as data members here so that they belong to this type's stored contract.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization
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
