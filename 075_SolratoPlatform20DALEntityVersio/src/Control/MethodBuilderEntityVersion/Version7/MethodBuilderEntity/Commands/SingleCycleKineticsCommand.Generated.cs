/*
 * Sealed serializable command that stores solution, molecular weight, contact time, flow rate and
 * dissociation time values through overriding auto-properties. It also adds ConcentrationsPerCycle
 * and a nullable MolecularWeight.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
	/// <summary>
	/// These KnownType entries add the three channel-cycle data classes to the types the serializer
	/// accepts while it handles this command.
	/// </summary>
	[DataContract]
	[KnownType(typeof(CommandChannelCycleData))]
	[KnownType(typeof(CommandChannelCycleDataMapped))]
	[KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
	public sealed class SingleCycleKineticsCommand : BaseCommand
	{
		/// <summary>
		/// A plain integer kept exactly as set, with no range check here.
		/// </summary>
		[DataMember]
		public Int32 ConcentrationsPerCycle { get; set; }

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
