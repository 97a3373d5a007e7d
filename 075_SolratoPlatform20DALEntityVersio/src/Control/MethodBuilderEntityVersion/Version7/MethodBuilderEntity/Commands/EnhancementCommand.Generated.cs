/*
 * Sealed serializable command whose overridden solution, flow rate, concentration, molecular
 * weight, contact time and predip members are auto-properties, so set and deserialized values
 * persist. It also adds nullable Concentration and MolecularWeight, giving it the same stored
 * members as DualCommand under a separate contract type.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
	[DataContract]
	public sealed class EnhancementCommand : BaseCommand
	{
		[DataMember]
		public override bool IsSolutionVariable { get; set; }

		[DataMember]
		public override string SolutionName { get; set; }

		[DataMember]
		public override int FlowRate { get; set; }

		[DataMember]
		public override bool IsFlowRateVariable { get; set; }

		[DataMember]
		public override bool IsConcentrationVariable { get; set; }

		[DataMember]
		public override bool IsMolecularWeightVariable { get; set; }

		[DataMember]
		public double? Concentration { get; set; }

		[DataMember]
		public double? MolecularWeight { get; set; }

		[DataMember]
		public override int ContactTime { get; set; }

		[DataMember]
		public override bool IsContactTimeVariable { get; set; }

		[DataMember]
		public override bool UsePredipPosition { get; set; }
	}
}
