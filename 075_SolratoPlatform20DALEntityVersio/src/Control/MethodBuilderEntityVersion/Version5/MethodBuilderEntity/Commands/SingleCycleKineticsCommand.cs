/*
 * A single-cycle kinetics step: how many concentrations run per cycle, the solution, molecular
 * weight, and contact, flow and dissociation settings with variable flags.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands
{
	/// <summary>
	/// The KnownType attributes let the serializer accept these three channel cycle data types
	/// wherever this contract holds them through a base-typed member.
	/// </summary>
	[DataContract]
	[KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
	[KnownType(typeof(CommandChannelCycleDataMapped))]
	[KnownType(typeof(CommandChannelCycleData))]
	public sealed class SingleCycleKineticsCommand : BaseCommand
	{
		[DataMember]
		public int ConcentrationsPerCycle { get; set; }

		[DataMember]
		public override bool IsSolutionVariable { get; set; }

		[DataMember]
		public override bool IsMolecularWeightVariable { get; set; }

		[DataMember]
		public double? MolecularWeight { get; set; }

		[DataMember]
		public override string SolutionName { get; set; }

		[DataMember]
		public override int ContactTime { get; set; }

		[DataMember]
		public override bool IsContactTimeVariable { get; set; }

		[DataMember]
		public override int FlowRate { get; set; }

		[DataMember]
		public override bool IsFlowRateVariable { get; set; }

		[DataMember]
		public override int DissociationTime { get; set; }

		[DataMember]
		public override bool IsDissociationTimeVariable { get; set; }
	}
}
