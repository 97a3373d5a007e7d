/*
 * Sealed serializable command that stores predip, solution, contact time, flow rate and
 * high-viscosity values by overriding those base members with auto-properties. It declares no
 * members of its own and carries no concentration or molecular weight data.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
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

		[DataMember]
		public override bool IsHighViscosity { get; set; }

		[DataMember]
		public override int FlowRate { get; set; }

		[DataMember]
		public override bool IsFlowRateVariable { get; set; }
	}
}
