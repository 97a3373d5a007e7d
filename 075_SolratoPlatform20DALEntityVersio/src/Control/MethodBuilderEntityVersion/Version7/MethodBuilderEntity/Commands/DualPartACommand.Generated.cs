/*
 * Sealed serializable command that replaces its base's flow rate, solution, concentration,
 * molecular weight, contact time and predip members with auto-properties that hold real values. It
 * also adds nullable Concentration and MolecularWeight. Its set of stored members matches the
 * DualCommand beside it, but the two are separate contract types.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
	[DataContract]
	public sealed class DualPartACommand : BaseCommand
	{
		[DataMember]
        public override bool IsFlowRateVariable { get; set; }

		[DataMember]
		public override int FlowRate { get; set; }

		[DataMember]
        public override bool IsSolutionVariable { get; set; }

		[DataMember]
        public override string SolutionName { get; set; }

		[DataMember]
		public override bool IsConcentrationVariable { get; set; }

		[DataMember]
		public double? Concentration { get; set; }

		[DataMember]
		public double? MolecularWeight { get; set; }

		[DataMember]
		public override bool IsMolecularWeightVariable { get; set; }

		[DataMember]
		public override int ContactTime { get; set; }

		[DataMember]
		public override bool IsContactTimeVariable { get; set; }

		[DataMember]
		public override bool UsePredipPosition { get; set; }
	}
}
